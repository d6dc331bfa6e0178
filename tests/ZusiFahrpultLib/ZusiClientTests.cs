using System.Collections.Concurrent;
using global::ZusiFahrpultLib;
using global::ZusiFahrpultLib.ZusiRemote;
using static Tests.ZusiFahrpultLib.Wire;

namespace Tests.ZusiFahrpultLib
{
  public class ZusiClientTests
  {
    /// <summary>
    /// Passes 0 as the port together with the scripted messages, and the tests read the real port
    /// back from zusi.Port. Log output is discarded.
    /// </summary>
    private static global::ZusiStandIn.ZusiStandIn StandIn(params byte[][] messages) =>
      new(0, messages) { Log = TextWriter.Null, Linger = TimeSpan.FromMilliseconds(500) };

    /// <summary>
    /// Follows the ID path from the message root down to an attribute and reads its value as T. A
    /// path that holds nothing ends in an exception, not in a null result.
    /// </summary>
    private static T Attr<T>(ZusiRemoteControlNode node, params int[] path) =>
      ((ZusiRemoteControlCommonAttribute)node[new ZusiRemoteID(path)]!).GetValue<T>();

    [Fact]
    public async Task ConnectAnnouncesCabAndNeededData()
    {
      using var zusi = StandIn();
      var run = zusi.RunAsync();
      using var client = new ZusiClient("Testpult", "1.2");
      ClientConnectedEventArgs connected = null;
      client.ClientConnected += (s, e) => connected = e;

      // The two flags shape the end of the needed-data message: true adds the 0x0B node and false
      // leaves out 0x0C, as checked below.
      Assert.True(client.Connect("127.0.0.1", zusi.Port, [ZFtdID.StatusTueren, ZFtdID.StatusZugverband], true, false));
      Assert.True(client.WaitForDisconnect(5000));
      await run;

      Assert.True(connected!.ClientAccepted);
      Assert.True(connected.NeededDataAccepted);
      Assert.Equal("3.5.0.0", connected.ZusiVersion);
      Assert.Equal("Zusi stand-in", connected.ZusiConnectionInfo);
      Assert.Equal(zusi.TimeTableDate, connected.TimeTableDate);
      var hello = zusi.Received[0];
      Assert.Equal((ushort)2, Attr<ushort>(hello, 1, 1, 1));
      Assert.Equal((ushort)2, Attr<ushort>(hello, 1, 1, 2));
      Assert.Equal("Testpult", Attr<string>(hello, 1, 1, 3));
      Assert.Equal("1.2", Attr<string>(hello, 1, 1, 4));
      // The requested FTD IDs arrive as attributes under 2,3,0x0A in the order given, so
      // StatusTueren gives 102.
      var ftd = (ZusiRemoteControlNode)zusi.Received[1][new ZusiRemoteID(2, 3, 0x0A)]!;
      Assert.Equal(new ushort[] { 102, 142 }, ftd.Children.Cast<ZusiRemoteControlCommonAttribute>().Select(a => a.GetValue<ushort>()));
      Assert.NotNull(zusi.Received[1][new ZusiRemoteID(2, 3, 0x0B)]);
      Assert.Null(zusi.Received[1][new ZusiRemoteID(2, 3, 0x0C)]);
    }

    [Fact]
    public async Task RefusedHelloSendsNoNeededData()
    {
      using var zusi = new global::ZusiStandIn.ZusiStandIn(0, []) { AcceptHello = false, Log = TextWriter.Null, Linger = TimeSpan.FromMilliseconds(500) };
      var run = zusi.RunAsync();
      using var client = new ZusiClient("Testpult", "1.2");
      ClientConnectedEventArgs connected = null;
      client.ClientConnected += (s, e) => connected = e;

      Assert.False(client.Connect("127.0.0.1", zusi.Port, [ZFtdID.StatusTueren], true, true));
      await run;

      Assert.False(connected!.ClientAccepted);
      Assert.False(connected.NeededDataAccepted);
      // Only the hello arrives. After a refused hello the client sends no needed-data message, and
      // Connect returns false even though the last flag is true.
      Assert.Single(zusi.Received);
    }

    [Fact]
    public async Task MessagesComeAsEventsInOrderUntilZusiCloses()
    {
      using var zusi = StandIn(
        Node(2, Node(0x0A, Node(102, Str(1, "Türsystem SAT"), U8(2, 2), U8(3, 6)))),
        Node(2, Node(0x0A, F32(1, 12.5f))),
        Node(2, Node(0x0B, Node(1, U16(1, 7)))),
        Node(2, Node(0x0C, F32(3, 2f))));
      var run = zusi.RunAsync();
      using var client = new ZusiClient("Testpult", "1.2");
      var events = new ConcurrentQueue<string>();
      // ConcurrentQueue lets handlers enqueue from whatever thread raises the events.
      var dumps = new ConcurrentQueue<byte[]>();
      var doors = new Tueren();
      client.Dump += (s, e) => dumps.Enqueue(e.Data);
      client.DataReceived += (s, e) => events.Enqueue($"data {e.Node[0]!.ID}");
      client.FtdDataReceived += (s, e) =>
      {
        events.Enqueue($"ftd {string.Join(",", e.Values.Select(v => v.ID))}");
        if (e[0]!.Value is Tueren t) doors.Update(t);
      };
      client.OperationReceived += (s, e) => events.Enqueue($"operation {e.Operation.Operations.Single().GetType().Name}");
      client.ProgDataReceived += (s, e) => events.Enqueue($"prog {e[0]}");

      client.Connect("127.0.0.1", zusi.Port, [ZFtdID.StatusTueren], true, true);
      Assert.True(client.WaitForDisconnect(5000));
      await run;

      Assert.Equal(new[] { "data 2", "data 4", "data 10", "ftd StatusTueren", "data 10", "ftd 1", "data 11", "operation KeyboardCommand", "data 12", "prog 3=2" }, events);
      // Six raw dumps: the two handshake answers, then the four scripted messages with their bytes
      // unchanged, so index 3 holds the second scripted message.
      Assert.Equal(6, dumps.Count);
      Assert.Equal(Node(2, Node(0x0A, F32(1, 12.5f))), dumps.ElementAt(3));
      Assert.Equal(StatusTuer.Offen, doors.StatusLinks);
      Assert.Equal(StatusTuer.Blocked, doors.StatusRechts);
      Assert.Equal(DoorSystem.Sat, doors.DoorSystem);
    }

    [Fact]
    public async Task CommandsReachZusi()
    {
      using var zusi = StandIn();
      var run = zusi.RunAsync();
      using var client = new ZusiClient("Testpult", "1.2");
      var combi = new CombiSwitch("Fahrschalter", 0, 8);
      var command = new CombiSwitchCommand(combi);

      client.Connect("127.0.0.1", zusi.Port, [], false, false);
      client.Send(ControlCommand.Pause, ControlCommandValue.Toggle);
      // The notch is set after the command is built and still arrives as 4, so the command reads
      // the switch when it is sent.
      combi.CurrentNotch = 4;
      client.Send(command);
      client.Disconnect();
      await run;

      // Indexes 0 and 1 hold the hello and the needed-data message, which is sent even with an
      // empty ID list. Toggle arrives as -1.
      var control = zusi.Received[2];
      Assert.Equal((short)-1, Attr<short>(control, 2, 0x010B, (int)ControlCommand.Pause, 1));
      var input = zusi.Received[3];
      Assert.Equal("Fahrschalter", Attr<string>(input, 2, 0x010A, 2, 1));
      Assert.Equal((short)4, Attr<short>(input, 2, 0x010A, 2, 3));
    }
  }
}
