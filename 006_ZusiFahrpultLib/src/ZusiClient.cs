using System.Net.Sockets;
using log4net;
using Solnetro;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Verbindet ein Fahrpult über TCP mit Zusi: Anmeldung, Empfang der Nachrichten auf einem
    /// eigenen Thread und Senden von Befehlen.
    /// </summary>
    public class ZusiClient : Disposable
    {
        #region Events
        public event ClientConnectedEventHandler? ClientConnected;
        public event DataReceivedEventHandler? DataReceived;
        public event DumpEventHandler? Dump;
        public event FtdDataReceivedEventHandler? FtdDataReceived;
        public event EventHandler<OperationReceivedEventArgs>? OperationReceived;
        public event EventHandler<ProgDataReceivedEventArgs>? ProgDataReceived;
        #endregion

        #region Properties
        /// <summary>
        /// Name des Fahrpults, wie Zusi ihn anzeigt.
        /// </summary>
        public string Name { get; }

        public string Version { get; }
        #endregion

        /// <param name="name">Name des Fahrpults</param>
        /// <param name="version">Version des Fahrpults</param>
        public ZusiClient(string name, string version)
        {
            Name = name;
            Version = version;
        }

        /// <summary>
        /// Verbindet sich mit Zusi (üblicher Port 1436), meldet das Fahrpult an, fordert die Daten
        /// an und empfängt danach die Nachrichten auf einem eigenen Thread. ClientConnected meldet
        /// das Ergebnis der Anmeldung.
        /// </summary>
        /// <returns>true, wenn Zusi das Fahrpult angenommen hat</returns>
        public bool Connect(string host, int port, IEnumerable<ZFtdID> neededData, bool operations, bool progData)
        {
            _tcp = new TcpClient(host, port);
            _stream = _tcp.GetStream();

            // HELLO: protocol version 2, client type 2 (Fahrpult), name, version
            var hello = new ZusiRemoteControlNode(1);
            hello.AddChild(new ZusiRemoteControlAttribute<ushort>(1, 2));
            hello.AddChild(new ZusiRemoteControlAttribute<ushort>(2, 2));
            hello.AddChild(new ZusiRemoteControlAttributeString(3, Name));
            hello.AddChild(new ZusiRemoteControlAttributeString(4, Version));
            Send(1, hello);

            var ackHello = new AckHello(ReadMessage()!);
            if (!ackHello.Accepted)
            {
                ClientConnected?.Invoke(this, new ClientConnectedEventArgs(ackHello, null!));
                Disconnect();
                return false;
            }

            // NEEDED_DATA: the FTD IDs, then operations and program data when wanted
            var needed = new ZusiRemoteControlNode(3);
            var ftd = new ZusiRemoteControlNode(0x0A);
            foreach (var id in neededData)
            {
                ftd.AddChild(new ZusiRemoteControlAttribute<ushort>(1, (ushort)id));
            }
            needed.AddChild(ftd);
            if (operations)
            {
                needed.AddChild(new ZusiRemoteControlNode(0x0B));
            }
            if (progData)
            {
                needed.AddChild(new ZusiRemoteControlNode(0x0C));
            }
            Send(2, needed);

            var ackNeededData = new AckNeededData(ReadMessage()!);
            ClientConnected?.Invoke(this, new ClientConnectedEventArgs(ackHello, ackNeededData));

            _reader = new Thread(ReadLoop) { IsBackground = true, Name = "ZusiClient" };
            _reader.Start();
            return true;
        }

        /// <summary>
        /// Trennt die Verbindung; der Empfang endet.
        /// </summary>
        public void Disconnect()
        {
            _tcp?.Close();
            if (_reader != null && _reader != Thread.CurrentThread)
            {
                _reader.Join();
            }
        }

        /// <summary>
        /// Wartet, bis der Empfang endet, weil Zusi oder Disconnect die Verbindung getrennt hat.
        /// </summary>
        public bool WaitForDisconnect(int millisecondsTimeout = Timeout.Infinite)
        {
            return _reader?.Join(millisecondsTimeout) ?? true;
        }

        /// <summary>
        /// Sendet die Stellung eines Kombischalters (INPUT).
        /// </summary>
        public void Send(CombiSwitchCommand command)
        {
            var input = new ZusiRemoteControlNode(0x010A);
            input.AddChild(command);
            Send(2, input);
        }

        /// <summary>
        /// Sendet einen Steuerbefehl an den Simulator (CONTROL).
        /// </summary>
        public void Send(ControlCommand command, ControlCommandValue value)
        {
            var node = new ZusiRemoteControlNode((int)command);
            node.AddChild(new ZusiRemoteControlAttribute<short>(1, (short)value));
            var control = new ZusiRemoteControlNode(0x010B);
            control.AddChild(node);
            Send(2, control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Disconnect();
            }
        }

        #region Private methods
        private void Send(int rootId, ZusiRemoteControlNode content)
        {
            var root = new ZusiRemoteControlNode(rootId);
            root.AddChild(content);

            lock (_sendLock)
            {
                root.WriteTo(_stream!);
            }
        }

        /// <summary>
        /// Reads one message and raises Dump with its bytes and DataReceived with its node; null
        /// when Zusi has closed the connection.
        /// </summary>
        private ZusiRemoteControlNode? ReadMessage()
        {
            var recorder = new RecordingStream(_stream!);
            var node = ZusiRemoteControlNode.ReadFrom(recorder);

            if (node != null)
            {
                var data = recorder.Recorded.ToArray();
                Dump?.Invoke(this, new DumpEventArgs(data, data.Length));
                DataReceived?.Invoke(this, new DataReceivedEventArgs(node));
            }
            return node;
        }

        private void ReadLoop()
        {
            try
            {
                for (var node = ReadMessage(); node != null; node = ReadMessage())
                {
                    try
                    {
                        if (node.ID == 2 && node[0] is ZusiRemoteControlNode content)
                        {
                            switch (content.ID)
                            {
                                case 0x0A:
                                    FtdDataReceived?.Invoke(this, new FtdDataReceivedEventArgs(new FtdData(node)));
                                    break;
                                case 0x0B:
                                    OperationReceived?.Invoke(this, new OperationReceivedEventArgs(new Operation(node)));
                                    break;
                                case 0x0C:
                                    ProgDataReceived?.Invoke(this, new ProgDataReceivedEventArgs(new ProgData(node)));
                                    break;
                            }
                        }
                    }
                    catch (ParserException ex)
                    {
                        // The message was read whole, so the next one can still be read.
                        _log.WarnFormat("message {0} not understood: {1}", node[0]?.UniqueID, ex.Message);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException or ObjectDisposedException or SocketException or ParserException)
            {
                // The connection was closed, by Zusi or by Disconnect, or is broken.
                _log.Debug(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Keeps a copy of the bytes read through it, for the Dump event.
        /// </summary>
        private sealed class RecordingStream(Stream inner) : Stream
        {
            public MemoryStream Recorded { get; } = new();

            public override int Read(byte[] buffer, int offset, int count)
            {
                var n = inner.Read(buffer, offset, count);
                Recorded.Write(buffer, offset, n);
                return n;
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }

        #region Variables
        private static readonly ILog _log = LogManager.GetLogger(typeof(ZusiClient));
        private readonly object _sendLock = new();
        private TcpClient? _tcp;
        private NetworkStream? _stream;
        private Thread? _reader;
        #endregion
    }
}
