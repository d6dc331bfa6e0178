namespace ZusiFahrpultLib
{
    /// <summary>
    /// Status einer Türseite, wie Zusi ihn sendet.
    /// </summary>
    public enum StatusTuer
    {
        Unknown = -1,
        Closed = 0,
        Opening = 1,
        Offen = 2,
        PassExchCompleted = 3,
        Closing = 4,
        Malfunction = 5,
        Blocked = 6,
    }

    /// <summary>
    /// Türsystem
    /// </summary>
    public enum DoorSystem
    {
        Sat = 1,
        Tb0,
        Tb5,
        Sst,
        Tav,
        UicWtb,
        SBahn,
    }

    /// <summary>
    /// Zustand eines Melders
    /// </summary>
    public enum StatusMelder
    {
        Aus = 0,
    }

    /// <summary>
    /// Stellung des Seitenwahlschalters
    /// </summary>
    public enum StatusSeitenwahlschalter
    {
    }

    /// <summary>
    /// Zustand eines Stromabnehmers
    /// </summary>
    public enum StatusStromabnehmer
    {
        Unten,
        Hebt,
        Oben,
    }

    /// <summary>
    /// Bauart einer Weiche
    /// </summary>
    public enum WeichenBauart
    {
    }

    /// <summary>
    /// Typ einer Weiche
    /// </summary>
    public enum WeichenTyp
    {
    }

    /// <summary>
    /// Lage einer Weiche
    /// </summary>
    public enum WeichenLage
    {
    }

    /// <summary>
    /// Fahrtrichtung über eine Weiche
    /// </summary>
    public enum WeichenFahrtrichtung
    {
    }

    /// <summary>
    /// Umlaufbetrieb einer Weiche
    /// </summary>
    public enum WeichenUmlaufModus
    {
    }
}
