// Stand-in of the Zusi simulator, which is not rebuilt here: a plain TCP server on 127.0.0.1 that
// takes one cab client, answers its HELLO and NEEDED_DATA, sends the messages it is given and
// prints what the client sends.
using System.Net;
using System.Net.Sockets;
using System.Text;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiStandIn
{
    public sealed class ZusiStandIn : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly IReadOnlyList<byte[]> _messages;
        private readonly List<ZusiRemoteControlNode> _received = new();

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        /// <summary>
        /// false: the HELLO is answered as refused.
        /// </summary>
        public bool AcceptHello { get; init; } = true;
        public string Version { get; init; } = "3.5.0.0";
        public string ConnectionInfo { get; init; } = "Zusi stand-in";
        public DateTime TimeTableDate { get; init; } = new DateTime(2024, 5, 17, 8, 0, 0);

        /// <summary>
        /// How long to wait for the client to go once everything is sent.
        /// </summary>
        public TimeSpan Linger { get; init; } = TimeSpan.FromSeconds(3);

        public TextWriter Log { get; init; } = Console.Out;

        /// <summary>
        /// The messages the client has sent, HELLO and NEEDED_DATA first.
        /// </summary>
        public IReadOnlyList<ZusiRemoteControlNode> Received
        {
            get { lock (_received) return _received.ToList(); }
        }

        /// <param name="port">The port on 127.0.0.1; 0 takes a free one.</param>
        /// <param name="messages">Raw messages sent one after another once the client is connected.</param>
        public ZusiStandIn(int port, IEnumerable<byte[]> messages)
        {
            _messages = messages.ToList();
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
        }

        /// <summary>
        /// Serves one client, then closes.
        /// </summary>
        public async Task RunAsync()
        {
            using var client = await _listener.AcceptTcpClientAsync();
            var stream = client.GetStream();

            if (Receive(stream) is not { ID: 1 })
                return;

            var ack = new ZusiRemoteControlNode(2);
            ack.AddChild(new ZusiRemoteControlAttributeString(1, Version));
            ack.AddChild(new ZusiRemoteControlAttributeString(2, ConnectionInfo));
            ack.AddChild(new ZusiRemoteControlAttribute<byte>(3, (byte)(AcceptHello ? 0 : 1)));
            ack.AddChild(new ZusiRemoteControlAttribute<double>(4, TimeTableDate.ToOADate()));
            Send(stream, 1, ack);

            if (AcceptHello && Receive(stream) is { ID: 2 })
            {
                var ackNeeded = new ZusiRemoteControlNode(4);
                ackNeeded.AddChild(new ZusiRemoteControlAttribute<byte>(1, 0));
                Send(stream, 2, ackNeeded);

                foreach (var message in _messages)
                {
                    await stream.WriteAsync(message);
                }
            }

            // Whatever the client sends now is printed, until it goes or the linger time is over.
            var reading = Task.Run(() => { while (Receive(stream) != null) { } });
            await Task.WhenAny(reading, Task.Delay(Linger));
            client.Close();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private static void Send(NetworkStream stream, int rootId, ZusiRemoteControlNode content)
        {
            var root = new ZusiRemoteControlNode(rootId);
            root.AddChild(content);
            root.WriteTo(stream);
        }

        private ZusiRemoteControlNode? Receive(NetworkStream stream)
        {
            try
            {
                var node = ZusiRemoteControlNode.ReadFrom(stream);
                if (node != null)
                {
                    lock (_received) _received.Add(node);
                    Log.Write(Format(node, ""));
                }
                return node;
            }
            catch (Exception ex) when (ex is IOException or ObjectDisposedException or ParserException)
            {
                return null;
            }
        }

        /// <summary>
        /// The message as an indented tree of node and attribute IDs, with the attributes' bytes.
        /// </summary>
        public static string Format(ZusiRemoteControlNode node, string indent)
        {
            var sb = new StringBuilder($"{indent}node {node.ID:X4}\n");
            foreach (var child in node.Children)
            {
                if (child is ZusiRemoteControlNode n)
                    sb.Append(Format(n, indent + "  "));
                else if (child is ZusiRemoteControlCommonAttribute a)
                    sb.Append($"{indent}  attr {a.ID:X4}: {Convert.ToHexString(AttributeBytes(a))}\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// The attribute's data: ISO-8859-1 maps each byte to one character and back.
        /// </summary>
        private static byte[] AttributeBytes(ZusiRemoteControlCommonAttribute a) => Encoding.Latin1.GetBytes(a.GetValue<string>());

        /// <summary>
        /// ZusiStandIn [--port N] [--refuse] [message files ...]
        /// </summary>
        public static async Task Main(string[] args)
        {
            var port = 1436;
            var accept = true;
            var files = new List<string>();

            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--refuse") accept = false;
                else files.Add(args[i]);
            }

            using var standIn = new ZusiStandIn(port, files.Select(File.ReadAllBytes)) { AcceptHello = accept };
            Console.WriteLine($"Zusi stand-in listening on 127.0.0.1:{standIn.Port}");
            await standIn.RunAsync();
        }
    }
}
