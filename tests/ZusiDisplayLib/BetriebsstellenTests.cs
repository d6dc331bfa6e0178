/*
 * Tests the Betriebsstellen catalogue of station names and abbreviations read from a .zda XML
 * file: loading, lookups by name, abbreviation and timetable name, letter-case handling, edits
 * with dirty tracking and saving, and how the parameterless constructor finds its file through the
 * ZUSI_DATENPFAD and ZUSI_INSTALLPFAD environment variables.
 */
using ZusiDisplayLib;

namespace Tests.ZusiDisplayLib
{
  public class BetriebsstellenTests
  {
    /// <summary>
    /// The assertions below expect this file's usable entries to be Bonn Hbf (KB), Köln Hbf (KK)
    /// and Remagen (KRM).
    /// </summary>
    private static readonly string Catalogue = Path.Combine(AppContext.BaseDirectory, "ZusiDisplayLib", "Data", "Betriebsstellen.zda");

    [Fact]
    public void LoadSkipsEmptyAndDuplicateEntries()
    {
      var bst = new Betriebsstellen(Catalogue);

      // Names come back in alphabetical order with the file's empty and duplicate entries dropped,
      // and loading alone leaves IsDirty false.
      Assert.Equal(new[] { "Bonn Hbf", "Köln Hbf", "Remagen" }, bst.Names);
      Assert.Equal("KRM", bst.GetAbbrForStationName("Remagen"));
      Assert.False(bst.HasAbbreviation("KX"));
      Assert.False(bst.IsDirty);

      var latin1 = Path.GetTempFileName();
      // The declaration names ISO-8859-1, so the ö written as a single Latin-1 byte must still
      // read back as Köln Hbf.
      File.WriteAllBytes(latin1, System.Text.Encoding.Latin1.GetBytes(
        "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><Railway><AbbreviationList><Abbreviation Name=\"Köln Hbf\">KK</Abbreviation></AbbreviationList></Railway>"));
      Assert.Equal(new[] { "Köln Hbf" }, new Betriebsstellen(latin1).Names);
      File.Delete(latin1);
    }

    [Fact]
    public void LookUpsByNameAbbreviationAndTimetableName()
    {
      var bst = new Betriebsstellen(Catalogue);

      Assert.Equal("KB", bst.GetAbbrForStationName("Bonn Hbf"));
      // An unknown name gives "---" by default, and a null name gives the fallback passed as
      // second argument.
      Assert.Equal("---", bst.GetAbbrForStationName("Berlin"));
      Assert.Equal("?", bst.GetAbbrForStationName(null, "?"));
      Assert.Equal("Köln Hbf", bst.GetBetriebsstelleFromAbbreviation("KK"));
      Assert.Equal(Betriebsstellen.Unknown, bst.GetBetriebsstelleFromAbbreviation("XX"));
      // Timetable names are matched loosely: " Bonn " finds Bonn Hbf and "Remagen Hp" finds
      // Remagen, while no match or blank input gives null.
      Assert.Equal("Bonn Hbf", bst.GetBetriebsstelleFromTimeTableName(" Bonn ").Name);
      Assert.Equal("Remagen", bst.GetBetriebsstelleFromTimeTableName("Remagen").Name);
      Assert.Equal("Remagen", bst.GetBetriebsstelleFromTimeTableName("Remagen Hp").Name);
      Assert.Null(bst.GetBetriebsstelleFromTimeTableName("Berlin"));
      Assert.Null(bst.GetBetriebsstelleFromTimeTableName("  "));
      Assert.True(bst.IsKnownStationName("Remagen"));
      // IsKnownStationName compares case-sensitively, unlike the lookups in the next test.
      Assert.False(bst.IsKnownStationName("remagen"));
      Assert.True(Betriebsstellen.IsUnknownStation("---"));
      Assert.True(Betriebsstellen.IsUnknownStation("(UNBEKANNT)"));
      Assert.False(Betriebsstellen.IsUnknownStation("Remagen"));
    }

    [Fact]
    public void NamesInAnotherLetterCaseFindTheStation()
    {
      var bst = new Betriebsstellen(Catalogue);

      // Lookups, aliases and removal ignore letter case, the ö in KÖLN HBF included.
      Assert.Equal("KK", bst.GetAbbrForStationName("KÖLN HBF"));
      Assert.Equal("Remagen", bst.GetBetriebsstelleFromTimeTableName("REMAGEN").Name);
      Assert.Equal("Remagen", bst.GetBetriebsstelleFromTimeTableName("remagen Hp").Name);
      bst.AddFplNameForBetriebsstelle("bonn hbf", "Bonn Pbf");
      Assert.Equal("KB", bst.GetBetriebsstelleFromTimeTableName("Bonn Pbf").Abbreviation);
      Assert.True(bst.Remove("köln hbf"));
      Assert.Equal(new[] { "Bonn Hbf", "Remagen" }, bst.Names);
    }

    [Fact]
    public void ChangesMarkDirtyAndSurviveSaving()
    {
      var bst = new Betriebsstellen(Catalogue);
      var file = Path.GetTempFileName();

      var added = bst.Add("Andernach", "KAN");
      Assert.True(bst.IsDirty);
      Assert.Equal("Andernach -> KAN", added.ToString());
      // Adding an existing name throws ArgumentException; removing or aliasing a station that
      // isn't listed leaves the names unchanged.
      Assert.Throws<ArgumentException>(() => bst.Add("Andernach", "KAX"));
      Assert.True(bst.Remove("Köln Hbf"));
      Assert.False(bst.Remove("Berlin"));
      bst.AddFplNameForBetriebsstelle("Andernach", "Andernach Pbf");
      bst.AddFplNameForBetriebsstelle("Berlin", "Berlin Hbf");
      Assert.Equal(new[] { "Andernach", "Bonn Hbf", "Remagen" }, bst.Names);

      // SaveAs clears IsDirty, and the reloaded file keeps the added station with its timetable
      // alias.
      bst.SaveAs(file);
      Assert.False(bst.IsDirty);

      var loaded = new Betriebsstellen(file);
      Assert.Equal(new[] { "Andernach", "Bonn Hbf", "Remagen" }, loaded.Names);
      Assert.Equal("KAN", loaded.GetBetriebsstelleFromTimeTableName("Andernach Pbf").Abbreviation);
      Assert.Equal("Bonn Hbf", loaded.GetBetriebsstelleFromAbbreviation("KB"));
      File.Delete(file);
    }

    [Fact]
    public void ParameterlessConstructorFindsCatalogueThroughSettings()
    {
      var data = Directory.CreateTempSubdirectory().FullName;
      var install = Directory.CreateTempSubdirectory().FullName;
      var folder = Path.Combine(install, "Timetables", "Deutschland", "Infrastrukturdaten", "ZusiDisplay");
      Directory.CreateDirectory(folder);
      File.Copy(Catalogue, Path.Combine(folder, "Betriebsstellen.zda"));

      try
      {
        // The variables are process-wide, so the finally block clears them for later tests; with
        // no catalogue under the data path Names is null, and the file is found under
        // Timetables/Deutschland/Infrastrukturdaten/ZusiDisplay of either path.
        Environment.SetEnvironmentVariable("ZUSI_DATENPFAD", data);
        Environment.SetEnvironmentVariable("ZUSI_INSTALLPFAD", null);
        Assert.Null(new Betriebsstellen().Names);

        Environment.SetEnvironmentVariable("ZUSI_INSTALLPFAD", install);
        Assert.Equal(3, new Betriebsstellen().Names.Count);

        Environment.SetEnvironmentVariable("ZUSI_DATENPFAD", install);
        Environment.SetEnvironmentVariable("ZUSI_INSTALLPFAD", data);
        Assert.Equal(3, new Betriebsstellen().Names.Count);
      }
      finally
      {
        Environment.SetEnvironmentVariable("ZUSI_DATENPFAD", null);
        Environment.SetEnvironmentVariable("ZUSI_INSTALLPFAD", null);
      }
    }
  }
}
