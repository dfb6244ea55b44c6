/// <summary>
/// Interests in the order of Person.INTEREST_STRINGS.
/// </summary>
public enum Interests
{
    ART, CAFFEINE, CAT_CALL, GOTH, INSTRUMENT, MAIL, MUSIC, PUNK, RELAXING_SIT, RELAXING_SPOT, SAD, SHOES, STREET_FOOD,
    SPECIAL_FOOD, FANCY_FOOD, TECH, TOY, TRASH, WEABOO, TOURISM, PERFORMER, LUXURY, SUGAR_DRINK, HEALTH_DRINK, ADULT_FOOD
}

public enum ItemSize
{
    SMALL, MEDIUM, LARGE
}

public enum ItemType
{
    OBJECT, CONSUMABLE, BUILDING
}

public enum PigeonValueType
{
    REGULAR, GOLD
}

/// <summary>
/// How the dogs at a layout are animated.
/// </summary>
public enum AnimType
{
    IDLE, SIT, HOLD
}
