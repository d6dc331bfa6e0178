using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Ereignishandler, der anzuzeigen, dass das Zusi-Fahrpult Daten von Zusi empfangen hat
    /// </summary>
    public delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
    /// <summary>
    /// Ereignishandler, der anzuzeigen, dass FTD-Daten von Zusi empfangen wurden
    /// </summary>
    public delegate void FtdDataReceivedEventHandler(object sender, FtdDataReceivedEventArgs e);
    /// <summary>
    /// Ereignishandler, der anzuzeigen, dass sich ein Client verbunden hat
    /// </summary>
    public delegate void ClientConnectedEventHandler(object sender, ClientConnectedEventArgs e);
    /// <summary>
    /// Ereignishandler für einen Dump
    /// </summary>
    public delegate void DumpEventHandler(object sender, DumpEventArgs e);
}
