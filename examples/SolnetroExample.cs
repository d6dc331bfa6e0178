using Solnetro;

namespace Examples
{
  /// <summary>
  /// solnetro from until holder [hex]: prints the copyright line plain and in roman numerals, the
  /// first year in base 36, and the bytes of a hex string.
  /// </summary>
  static class SolnetroExample
  {
    public static void Run(string[] args)
    {
      var from = args.Length > 0 ? int.Parse(args[0]) : 2019;
      var until = args.Length > 1 ? int.Parse(args[1]) : 2024;
      var holder = args.Length > 2 ? args[2] : "Solnetro";

      Console.WriteLine(StringEx.FormatCopyright(from, until, holder, false));
      Console.WriteLine(StringEx.FormatCopyright(from, until, holder, true));
      Console.WriteLine($"{from} in base 36: {StringEx.ToBase36String(from)}");

      if (args.Length > 3)
      {
        Console.WriteLine($"{args[3]} as bytes: {string.Join(" ", args[3].ToByteArray())}");
      }
    }
  }
}
