namespace ZusiFahrpultLib
{
    #region [---enum---]
    /// <summary>
    /// Commands sent to the simulator; the numeric values are the wire codes, so they must not be
    /// renumbered. Codes 9 to 12 have no member here.
    /// </summary>
    public enum ControlCommand
    {
        /// <summary>
        /// Zusi wird pausiert
        /// </summary>
        Pause = 1,
        /// <summary>
        /// Zusi wird neu gestartet
        /// </summary>
        Restart = 2,
        /// <summary>
        /// Eine freie Fahrt mit der der übergebenen Daten wird gestartet
        /// </summary>
        StartTrain = 3,
        /// <summary>
        /// Zusi beenden
        /// </summary>
        Quit = 4,
        /// <summary>
        /// Neustart nur mit dem in Zusi ausgewählten Fahrplan
        /// </summary>
        RestartTimeTable = 5,
        /// <summary>
        /// Ein Fahrplaneintrag wird ausgewählt, steuert eine Fahrplanfahrt an
        /// </summary>
        SelectTrain = 6,
        /// <summary>
        /// Die simulierte Zeit wird fest eingestellt
        /// </summary>
        TimeJump = 7,
        /// <summary>
        /// Die simulierte Zeit wird beschleunigt (größer 1) oder verlangsamt (kleiner 1)
        /// </summary>
        TimeLapse = 8,
        /// <summary>
        /// Die Führerstandsansicht wird zurückgesetzt
        /// </summary>
        ResetCabView = 13,
    }

    /// <summary>
    /// Argument for switch-like commands; Toggle is -1 so that Off and On can keep the plain values
    /// 0 and 1.
    /// </summary>
    public enum ControlCommandValue
    {
        Toggle = -1,
        Off = 0,
        On = 1,
    }
    #endregion
}
