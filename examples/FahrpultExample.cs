/*
 * Connects a ZusiClient to the host and port in the arguments, passing every ZFtdID value, and
 * prints the connection info, received operations and changes of cab data. Each kind of received
 * IUpdateable gets one kept object, which is created and watched on first receipt and then updated
 * with every value of that kind. Plain values are printed as they come. With four arguments it
 * sends one control command, then blocks until Zusi closes the connection.
 */
using System.ComponentModel;
using ZusiFahrpultLib;
using ZusiFahrpultLib.ATC;

namespace Examples
{
  /// <summary>
  /// fahrpult host port [ControlCommand ControlCommandValue]: connects as a cab that needs every
  /// FTD ID and operations, keeps one object per kind of cab data and prints what changes.
  /// </summary>
  static class FahrpultExample
  {
    public static void Run(string[] args)
    {
      using var client = new ZusiClient("Fahrpult-Beispiel", "1.0");
      var kept = new Dictionary<Type, IUpdateable>();
      // Prints the property name and its current value, read by reflection; a name not found on
      // the type prints an empty value.
      void Watch(object part) => ((INotifyPropertyChanged)part).PropertyChanged += (o, p) =>
        Console.WriteLine($"{o!.GetType().Name}.{p.PropertyName} = {o.GetType().GetProperty(p.PropertyName!)?.GetValue(o)}");

      client.ClientConnected += (s, e) => Console.WriteLine(
        $"connected: accepted {e.ClientAccepted}, data accepted {e.NeededDataAccepted}, Zusi {e.ZusiVersion} ({e.ZusiConnectionInfo}), timetable {e.TimeTableDate}");
      client.OperationReceived += (s, e) =>
      {
        foreach (var operation in e.Operation.Operations)
          Console.WriteLine($"operation: {operation.GetType().Name} {operation}");
      };
      client.FtdDataReceived += (s, e) =>
      {
        foreach (var pair in e.Values)
        {
          if (pair.Value is IUpdateable received)
          {
            // One long-lived object per kind; train protection is one AtcObject with the parts of
            // the system first received.
            var kind = received is AtcObject ? typeof(AtcObject) : received.GetType();
            if (!kept.TryGetValue(kind, out var target))
            {
              // The first ATC part received decides which AtcObject is built. Any other kind gets
              // a fresh instance from its parameterless constructor, which such a type must
              // therefore have.
              kept[kind] = target = received switch
              {
                AtcZBS => new AtcObject(new AtcZBSSettings(), new AtcZBSRunningData()),
                AtcETCS => new AtcObject(new AtcETCSSettings(), new AtcETCSRunningData()),
                AtcFahrsperre => new AtcFahrsperre(),
                _ => (IUpdateable)Activator.CreateInstance(kind)!
              };
              Watch(target);
              // Settings and running data are watched separately, so the cast in Watch needs them
              // to implement INotifyPropertyChanged.
              if (target is AtcObject atc)
              {
                Watch(atc.Settings);
                Watch(atc.RunningData);
              }
            }
            target.Update(received);
            if (target is Zugverband consist)
              Console.WriteLine($"Zugverband: {string.Join(", ", consist.Fahrzeuge.Select(f => $"{f.VehicleFile} ({f.BrakePresetting})"))}");
            if (target is Weichen turnouts)
              Console.WriteLine($"Weichen: {string.Join(", ", turnouts.Items.Select(w => $"{w.Bezeichnung} {w.Lage}"))}");
          }
          else
          {
            Console.WriteLine($"value {pair.ID} = {pair.Value}");
          }
        }
      };

      if (client.Connect(args[0], int.Parse(args[1]), Enum.GetValues<ZFtdID>(), true, false))
      {
        // args[2] and args[3] must be member names of the two enums, because Enum.Parse throws on
        // an unknown name.
        if (args.Length > 3)
        {
          client.Send(Enum.Parse<ControlCommand>(args[2]), Enum.Parse<ControlCommandValue>(args[3]));
          Console.WriteLine($"sent {args[2]} {args[3]}");
        }
        client.WaitForDisconnect();
        Console.WriteLine("Zusi closed the connection");
      }
    }
  }
}
