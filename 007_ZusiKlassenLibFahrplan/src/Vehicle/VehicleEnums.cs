namespace ZusiKlassenLib.Vehicle
{
    // Codes of a vehicle as Zusi sends them, each read from a byte; the files name no member, so
    // the values stay plain numbers.

    /// <summary>
    /// Traktionsart
    /// </summary>
    public enum TractionMode
    {
    }

    /// <summary>
    /// Bremsbauart
    /// </summary>
    public enum Bremsbauart
    {
    }

    /// <summary>
    /// Stellung des Stromabnehmer-Wahlschalters
    /// </summary>
    public enum PantographSelectionSwitch
    {
    }

    /// <summary>
    /// Zustand der Lok
    /// </summary>
    public enum LocoState
    {
    }
}
