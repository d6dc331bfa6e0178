/*
 * Parses the first argument, or a default Anfangsbefehl element, into an Anfangsbefehl, prints its
 * two attributes and writes it back to the console without an XML declaration.
 */
using System.Xml;
using System.Xml.Linq;
using ZusiKlassenLib.Fahrplan;

namespace Examples
{
  /// <summary>
  /// fahrplan "&lt;Anfangsbefehl Dateiname=... /&gt;": reads a timetable file reference and prints it.
  /// </summary>
  static class FahrplanExample
  {
    public static void Run(string[] args)
    {
      var x = XElement.Parse(args.Length > 0 ? args[0] : @"<Anfangsbefehl Dateiname=""Timetables\Befehl A.pdf"" NurInfo=""1""/>");
      var befehl = new Anfangsbefehl(null, x);

      Console.WriteLine($"file {befehl.Dateiname}, only info: {befehl.NurInfo ?? "no"}");
      using var writer = XmlWriter.Create(Console.Out, new XmlWriterSettings { OmitXmlDeclaration = true });
      befehl.Save(writer);
      // Flushes so that the element reaches the console before the newline.
      writer.Flush();
      Console.WriteLine();
    }
  }
}
