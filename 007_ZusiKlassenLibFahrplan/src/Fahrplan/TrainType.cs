namespace ZusiKlassenLib.Fahrplan
{
    /// <summary>
    /// Zugart, as Zusi sends it in a byte; the files name no member, so the values stay plain
    /// numbers.
    /// </summary>
    public enum TrainType
    {
    }
}
