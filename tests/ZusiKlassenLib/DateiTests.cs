/*
 * Checks that Fahrplan file-reference elements read their attributes from XML, keep them through
 * copying, and save back to identical markup.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;
using ZusiKlassenLib.Common;
using ZusiKlassenLib.Fahrplan;

namespace Tests.ZusiKlassenLib
{
  public class DateiTests
  {
    /// <summary>
    /// Writes without an XML declaration so the output can be compared with the bare element
    /// strings.
    /// </summary>
    private static string Save(ZusiObject o)
    {
      var sb = new StringBuilder();
      using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
        o.Save(w);
      return sb.ToString();
    }

    [Fact]
    public void FileReferencesAreReadCopiedAndSavedBack()
    {
      const string anf = @"<Anfangsbefehl Dateiname=""Timetables\Befehl.pdf"" NurInfo=""1"" />";
      const string bmp = @"<BuchfahrplanBMPDatei Dateiname=""Timetables\Fpl.bmp"" />";
      const string roh = @"<BuchfahrplanRohDatei Dateiname=""Timetables\Fpl.xml"" />";

      var a = new Anfangsbefehl(null, XElement.Parse(anf));
      var b = new BuchfahrplanBMPDatei(null, XElement.Parse(bmp));
      var r = new BuchfahrplanRohDatei(null, XElement.Parse(roh));

      Assert.Equal(@"Timetables\Befehl.pdf", a.Dateiname);
      Assert.Equal("1", a.NurInfo);
      // An absent attribute reads as null and is not written back on save.
      Assert.Null(b.NurInfo);
      Assert.Equal(anf, Save(a));
      Assert.Equal(bmp, Save(new BuchfahrplanBMPDatei(null, b)));
      Assert.Equal(roh, Save(new BuchfahrplanRohDatei(null, r)));

      // Setting NurInfo to an empty string drops the attribute on save too, while Dateiname is
      // carried over from the source.
      var copy = new Anfangsbefehl(a, a) { NurInfo = "" };
      Assert.Equal(@"<Anfangsbefehl Dateiname=""Timetables\Befehl.pdf"" />", Save(copy));
    }
  }
}
