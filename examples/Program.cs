// Runs the short example of one part: dotnet run --project examples -- <part> [arguments]
var part = args.Length > 0 ? args[0] : "";
var rest = args.Skip(1).ToArray();

switch (part)
{
  case "ipc": Examples.IpcExample.Run(rest); break;
  case "solnetro": Examples.SolnetroExample.Run(rest); break;
  case "ogg": Examples.OggPlayerExample.Run(rest); break;
  case "display": Examples.ZusiDisplayExample.Run(rest); break;
  case "fahrplan": Examples.FahrplanExample.Run(rest); break;
  case "fahrpult": Examples.FahrpultExample.Run(rest); break;
  default:
    Console.WriteLine("usage: <part> [arguments], part one of: ipc, solnetro, ogg, display, fahrplan, fahrpult");
    return 1;
}

return 0;
