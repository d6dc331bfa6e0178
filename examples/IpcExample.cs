using System.Text.Json;
using IpcCommLib;

namespace Examples
{
  /// <summary>
  /// ipc [reason]: sends a NackCommand with the reason as bytes and parses it back.
  /// </summary>
  static class IpcExample
  {
    public static void Run(string[] args)
    {
      var nack = new NackCommand(args.Length > 0 ? string.Join(" ", args) : "busy");
      var data = JsonSerializer.SerializeToUtf8Bytes(nack);

      Console.WriteLine($"sent:     {nack.Dump()} as {data.Length} bytes: {System.Text.Encoding.UTF8.GetString(data)}");
      var received = IpcCommand.CreateCommand(data);
      Console.WriteLine($"received: {received.Dump()}, argument {received.Argument}");
    }
  }
}
