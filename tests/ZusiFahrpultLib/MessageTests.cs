/*
 * Builds Zusi remote messages in memory with the Wire helpers, reads them back through
 * ZusiRemoteControlNode.ReadFrom and checks how the ZusiFahrpultLib wrappers interpret them: Ftd
 * data as ID/value pairs applied to long-lived objects, operations, handshake answers, a written
 * combi switch command, change notifications on update, and parser errors for mistyped or cut-off
 * messages.
 */
using global::ZusiFahrpultLib;
using global::ZusiFahrpultLib.ATC;
using global::ZusiFahrpultLib.ZusiRemote;
using static Tests.ZusiFahrpultLib.Wire;

namespace Tests.ZusiFahrpultLib
{
  public class MessageTests
  {
    private static ZusiRemoteControlNode Read(byte[] message) => ZusiRemoteControlNode.ReadFrom(new MemoryStream(message))!;

    [Fact]
    public void FtdDataBecomesPairsAndUpdatesLongLivedObjects()
    {
      var message = Node(2, Node(0x0A,
        F32(1, 22.5f),
        Node(101, Str(1, "ZBS"), Node(9, U16(1, 2))),
        Node(102, Str(1, "Türsystem TB0"), U8(2, 2), U8(3, 0)),
        Node(142, U8(2, 0), Node(1, Str(1, @"RollingStock\BR 423.rv.fzg"), U16(3, 2), U8(14, 1))),
        Node(143, Node(1, Str(1, "W12"), U8(4, 1))),
        F32(145, 5f),
        F32(2, 4.75f)));

      var node = Read(message);
      // Indexing by an ID path reaches the nested node, whose UniqueID is that same path: root 2,
      // Ftd node 10 (0x0A), child 142, vehicle 1.
      Assert.Equal(new ZusiRemoteID(2, 10, 142, 1), node[new ZusiRemoteID(2, 10, 142, 1)]!.UniqueID);
      var values = new FtdData(node).Values.ToList();

      // The expected order differs from the message's: attribute 1 comes third, after nodes 101
      // and 102; plain float attributes keep their number as a cast ZFtdID.
      Assert.Equal(new[] { ZFtdID.StatusZugbeeinflussung, ZFtdID.StatusTueren, (ZFtdID)1, ZFtdID.StatusZugverband, ZFtdID.StatusWeichen, ZFtdID.Stromabnehmer, (ZFtdID)2 },
        values.Select(v => v.ID));
      Assert.Equal(22.5f, values[2].Value);
      Assert.Equal(4.75f, values[6].Value);

      // Node 101 becomes an AtcZBS, and kept objects such as AtcObject and AtcZBSRunningData take
      // received ones through Update.
      var atc = Assert.IsType<AtcZBS>(values[0].Value);
      Assert.Equal("ZBS", atc.Bauart);
      var zbs = new AtcZBSRunningData();
      zbs.Update(atc.RunningData);
      Assert.Equal((ZBSState)2, zbs.State);
      var keptAtc = new AtcObject();
      keptAtc.Update(atc);
      Assert.Equal("ZBS", keptAtc.Bauart);

      var doors = new Tueren();
      // The test expects attribute 2's value 2 to give Offen on the left and attribute 3's value 0
      // to give Closed on the right.
      doors.Update((IUpdateable)values[1].Value);
      Assert.Equal(StatusTuer.Offen, doors.StatusLinks);
      Assert.Equal(StatusTuer.Closed, doors.StatusRechts);
      Assert.Equal(DoorSystem.Tb0, doors.DoorSystem);

      var consist = new Zugverband();
      consist.Update((IUpdateable)values[3].Value);
      var vehicle = Assert.Single(consist.Fahrzeuge);
      Assert.Equal(@"RollingStock\BR 423.rv.fzg", vehicle.VehicleFile);
      // The vehicle's attribute 3 value 2 gives BrakeSetting.P, and attribute 14 value 1 marks it
      // reversed.
      Assert.Equal(BrakeSetting.P, vehicle.BrakePresetting);
      Assert.True(vehicle.Reversed);

      var turnouts = new Weichen();
      turnouts.Update((IUpdateable)values[4].Value);
      Assert.Equal("W12", Assert.Single(turnouts.Items).Bezeichnung);
      Assert.Equal((WeichenLage)1, turnouts.Items[0].Lage);

      var pantographs = new Stromabnehmer();
      pantographs.Update((IUpdateable)values[5].Value);
      // The float 5 is binary 101, matching SA1 and SA3 set and SA2 clear.
      Assert.True(pantographs.SA1);
      Assert.False(pantographs.SA2);
      Assert.True(pantographs.SA3);
    }

    [Fact]
    public void OperationHoldsCombiSwitchAndKeyboardCommand()
    {
      var message = Node(2, Node(0x0B,
        Node(1, U16(1, 7), U16(2, 3)),
        Node(2, Str(1, "Fahrschalter"), Node(2, U16(1, 4), F32(2, 0.5f)), I16(3, -2), I16(4, 0), I16(5, 8)),
        U8(9, 1)));

      // Nodes 1 and 2 become a KeyboardCommand and a CombiSwitch; the trailing byte attribute 9 is
      // not counted among the operations.
      var operations = new Operation(Read(message)).Operations.ToList();

      Assert.Equal(2, operations.Count);
      var key = Assert.IsType<KeyboardCommand>(operations[0]);
      Assert.Equal(2, key.Children.Count());
      Assert.Equal((ushort)3, ((ZusiRemoteControlCommonAttribute)key[1]!).GetValue<ushort>());
      var combi = Assert.IsType<CombiSwitch>(operations[1]);
      Assert.Equal("Fahrschalter", combi.Name);
      // Attributes 3, 4 and 5 of the switch node give current notch, centre and MaxNotch, and its
      // child node 2 becomes one function with value 0.5.
      Assert.Equal(-2, combi.CurrentNotch);
      Assert.Equal(8, combi.MaxNotch);
      Assert.Equal("FahrstufeKonstant (0.5)", Assert.Single(combi.Functions).ToString());
    }

    [Fact]
    public void HandshakeAnswersAreRead()
    {
      var date = new DateTime(2024, 5, 17, 8, 30, 0);
      // The version's leading space is trimmed, and attribute 4 is an OLE Automation date read
      // back as the DateTime it came from.
      var accepted = new ClientConnectedEventArgs(
        new AckHello(Read(Node(1, Node(2, Str(1, " 3.5.2.0"), Str(2, "Zusi stand-in"), U8(3, 0), F64(4, date.ToOADate()), Str(5, "2.0"))))),
        new AckNeededData(Read(Node(2, Node(4, U8(1, 0))))));
      var refused = new AckHello(Read(Node(1, Node(2, Str(1, "3.5"), U8(3, 1), F64(4, 0)))));

      Assert.True(accepted.ClientAccepted);
      Assert.True(accepted.NeededDataAccepted);
      Assert.Equal("3.5.2.0", accepted.ZusiVersion);
      Assert.Equal("Zusi stand-in", accepted.ZusiConnectionInfo);
      Assert.Equal(date, accepted.TimeTableDate);
      Assert.Equal("2.0", new AckHello(Read(Node(1, Node(2, Str(5, "2.0"))))).ProtocolVersion);
      // Attribute 3 set to 1 marks the refusal, a zero date gives a null TimeTableDate, and a
      // refused hello makes NeededDataAccepted false without an AckNeededData.
      Assert.False(refused.Accepted);
      Assert.Null(refused.TimeTableDate);
      Assert.False(new ClientConnectedEventArgs(refused, null!).NeededDataAccepted);
      Assert.False(new AckNeededData(Read(Node(2, Node(4, U8(1, 1))))).Accepted);
    }

    [Fact]
    public void CombiSwitchCommandHoldsOneSetAfterChanges()
    {
      var combi = new CombiSwitch("Fahrschalter", 0, 8);
      combi.Functions.Add(new CombiSwitchFunction(CombiSwitchFunctionType.FahrstufeKonstant, 0.5f));
      var command = new CombiSwitchCommand(combi);
      // The command is made before the notch changes yet written after them, and it holds one set
      // of five children with the last notch 5.
      combi.CurrentNotch = 3;
      combi.CurrentNotch = 5;

      var stream = new MemoryStream();
      command.WriteTo(stream);
      var back = Read(stream.ToArray());

      Assert.Equal(5, back.Children.Count());
      var read = new CombiSwitch(back);
      Assert.Equal("Fahrschalter", read.Name);
      Assert.Equal(5, read.CurrentNotch);
      Assert.Equal(0, read.CenterPos);
      Assert.Equal(8, read.MaxNotch);
      Assert.Equal("FahrstufeKonstant (0.5)", Assert.Single(read.Functions).ToString());
    }

    [Fact]
    public void UpdatesOfKeptObjectsNotifyTheirChanges()
    {
      var changed = new List<string>();
      void Watch(object o) => ((System.ComponentModel.INotifyPropertyChanged)o).PropertyChanged += (s, e) => changed.Add($"{s!.GetType().Name}.{e.PropertyName}");
      // Wraps ZBS running data built from the given children in a full Ftd message and returns the
      // single value it yields.
      AtcObject Atc(params byte[][] zbs) => (AtcObject)new FtdData(Read(Node(2, Node(0x0A, Node(101, Str(1, "ZBS"), Node(9, zbs)))))).Values.Single().Value!;

      // A train protection as received, without ZUB parts, takes the next message.
      var atc = Atc(U16(1, 2));
      Watch(atc.RunningData);
      atc.Update(Atc(U16(1, 3), Node(3, U16(1, 7), Str(5, "PZB"))));
      Assert.Equal("PZB", ((AtcZBSRunningData)atc.RunningData).OldSystemInfo.Name);

      var index = new AtcSystemIndex();
      Watch(index);
      index.Update(new AtcSystemIndex(Read(Node(3, U16(1, 7), Str(5, "PZB")))));

      var vehicle = new FahrzeugDaten();
      Watch(vehicle);
      vehicle.Update(new FahrzeugDaten(Read(Node(1, U8(30, 1), U8(31, 0), U8(32, 2), Str(33, "4711")))));

      // Each Update raises PropertyChanged for the properties it changes, in this order;
      // FahrzeugDaten also reports HighestBrakeSetting, which no attribute sent.
      Assert.Equal(new[] { "AtcZBSRunningData.State", "AtcZBSRunningData.OldSystemInfo", "AtcSystemIndex.Index", "AtcSystemIndex.Name",
        "FahrzeugDaten.HasHll", "FahrzeugDaten.Independent", "FahrzeugDaten.LocoState", "FahrzeugDaten.InternalNumber", "FahrzeugDaten.HighestBrakeSetting" }, changed);
    }

    [Fact]
    public void WrongTypeAndShortMessagesThrow()
    {
      var wrongType = Read(Node(2, Node(0x0A, U16(1, 3))));
      var full = Node(2, Node(0x0A, F32(1, 1f)));

      // Attribute 1 of the Ftd node is a float in the first test; sent as a U16 it gives
      // AttributeTypeMismatch.
      Assert.Equal(ParserError.AttributeTypeMismatch, Assert.Throws<ParserException>(() => new FtdData(wrongType)).ErrorCode);
      // Cutting 6 or 14 bytes off the end gives EndOfNodeExpected, four extra bytes spliced in
      // after byte 12 give InvalidLength, and an empty stream reads as null rather than an error.
      Assert.Equal(ParserError.EndOfNodeExpected, Assert.Throws<ParserException>(() => Read(full[..^6])).ErrorCode);
      Assert.Equal(ParserError.EndOfNodeExpected, Assert.Throws<ParserException>(() => Read(full[..^14])).ErrorCode);
      Assert.Equal(ParserError.InvalidLength, Assert.Throws<ParserException>(() => Read([.. full[..12], 1, 0, 0, 0, .. full[12..]])).ErrorCode);
      Assert.Null(ZusiRemoteControlNode.ReadFrom(new MemoryStream()));
    }
  }
}
