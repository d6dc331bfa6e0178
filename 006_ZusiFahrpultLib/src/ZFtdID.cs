namespace ZusiFahrpultLib
{
    /// <summary>
    /// IDs der Führerstandsdaten (FTD), die ein Fahrpult anfordern kann.
    /// </summary>
    public enum ZFtdID
    {
        // StatusZugbeeinflussung, StatusTueren and StatusZugverband carry the values the code
        // gives; the code gives none for the others, so distinct values are chosen here.
        StatusNotbremssystem = 34,
        StatusSifa = 100,
        StatusZugbeeinflussung = 101,
        StatusTueren = 102,
        StatusFahrzeug = 136,
        StatusZugverband = 142,
        StatusWeichen = 143,
        StatusZugFahrdaten = 144,
        Stromabnehmer = 145,
        SteuerwagenStromabnehmer = 146,
    }

    /// <summary>
    /// Ein empfangener Führerstandswert mit seiner ID.
    /// </summary>
    public class FtdIdValuePair
    {
        public ZFtdID ID { get; }

        public object? Value { get; }

        public FtdIdValuePair(ZFtdID id, object? value)
        {
            ID = id;
            Value = value;
        }

        public override string ToString() => $"{ID}={Value}";
    }

    /// <summary>
    /// Is used for the DataReceived event: the received message.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        public ZusiRemote.ZusiRemoteControlNode Node { get; }

        internal DataReceivedEventArgs(ZusiRemote.ZusiRemoteControlNode node)
        {
            Node = node;
        }
    }
}
