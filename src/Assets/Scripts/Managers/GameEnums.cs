/// <summary>
/// Parts of the day in the order of TimeManager.DayTimeStrings (also the index of AudioManager.Songs).
/// </summary>
public enum DayTime
{
    /// <summary>
    /// These values are array indexes. Reordering or inserting a value changes which song plays for
    /// every later value.
    /// </summary>
    DAWN, MORNING, DAY, DUSK, NIGHT, MIDNIGHT, NONE
}

public enum TransitionDirection
{
    EMPTY, LEFT, RIGHT, UP, DOWN
}

public enum AchievementType
{
    APP_OPENED, BUILDING_VISIT, DOORFX_FOUND, FXSPOOKY_DOOR, GOLD_EARNED, GOLD_PIGEON_POPPED, ITEM_BOUGHT, ITEM_PLACED,
    ITEM_VISIT, LETTER_OPENED, LIGHTFX_FOUND, NEW_DOG_VISIT, PACKAGE_OPENED, PARK_EARNED, PHONEFX_FOUND, PICTURE_COUNT,
    PICTURE_TAKEN, PIGEON_EARNED, PIGEON_POPPED, PROVISON_GOLD, SET_PROVISIONS, SPECIAL_BDSM, SPECIAL_CLOWN,
    SPECIAL_LIBERTY, SPECIAL_SAILOR, SPECIAL_TIBBLES, SPECIAL_YAKUZA, STICKER_COUNT, SUBWAY_EARNED, TRAINFX_FOUND
}

/// <summary>
/// Sound effects of the street (index of AudioManager.SFXClips).
/// </summary>
public enum SFX
{
    /// <summary>
    /// Order must match SFXClips as assigned in the inspector. Inserting a value in the middle
    /// shifts every later clip.
    /// </summary>
    AnimalSound1, Click1, Creak1, Dog_BDSM1, Dog_Clown1, Dog_Furry1, Horray1, Light1, Mouse_Scurry, Mouse_Squeak,
    Paper_Flip1, Paper_Rip1, PhoneRinging1, Pigeon1, Pigeon2, Pigeon3, Pigeon_Scared1, Pigeon_Scared2, Pigeon_Scared3,
    ProvisionFill1, Quack1, Quack2, Quack3, SpookyNoise1, Subway1
}

/// <summary>
/// Interface sounds (index of AudioManager.SoundEffects).
/// </summary>
public enum SoundEffect
{
    /// <summary>
    /// Order must match SoundEffects as assigned in the inspector, because the value is the array
    /// index.
    /// </summary>
    BUTTON_CLICK, CAMERA_CLICK, EXPANSION_PURCHASE, FAIL_PURCHASE, ITEM_PLACE, ITEM_PURCHASE, PIGEON_CLICK
}

/// <summary>
/// Phases of the collection book opening.
/// </summary>
public enum Stage
{
    /// <summary>
    /// CollectionView steps through these in the declared order.
    /// </summary>
    START, TAIL, COVER, FINISH
}
