public class Pigeon
{
    public enum PigeonType
    {
        /// <summary>
        /// VisitLog stores this type, so reordering members changes what saved values mean.
        /// </summary>
        REGULAR, GOLD, DIAMOND
    }

    int _pigeonValue;
    PigeonType _pigeonType;

    /// <summary>
    /// Value and type are fixed here and have no setters.
    /// </summary>
    public Pigeon(int val, PigeonType pg)
    {
        _pigeonValue = val;
        _pigeonType = pg;
    }

    /// <summary>
    /// Gets the pigeon value.
    /// </summary>
    /// <returns>The pigeon value.</returns>
    public int GetPigeonValue()
    {
        return _pigeonValue;
    }

    /// <summary>
    /// Gets the type of the pigeon.
    /// </summary>
    /// <returns>The pigeon type.</returns>
    public PigeonType GetPigeonType()
    {
        return _pigeonType;
    }
}
