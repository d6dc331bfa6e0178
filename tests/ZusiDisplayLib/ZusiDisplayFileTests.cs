/*
 * Tests ZusiDisplayFile: reading a line with its tracks and trains, copying one line and saving
 * only the trains marked as needed in ISO-8859-1, an empty document for a missing file, and the
 * MultiValueString field splitter.
 */
using System.Xml.Linq;
using ZusiDisplay.Common;
using ZusiDisplayLib;

namespace Tests.ZusiDisplayLib
{
  public class ZusiDisplayFileTests
  {
    private static readonly string Display = Path.Combine(AppContext.BaseDirectory, "ZusiDisplayLib", "Data", "Anzeige.xml");

    [Fact]
    public void CopyOfLineSavesOnlyNeededTrains()
    {
      var file = new ZusiDisplayFile(Display);
      var target = Path.GetTempFileName();

      Assert.Equal(2, file.Items.Count);
      var line = file.Items[0];
      Assert.Equal("Rheinstrecke", line.Folder);
      Assert.Equal(2, line.Tracks.Count);
      Assert.Equal("Köln Hbf", line.Tracks[0].Trains[0].Trains[0].Destination);

      // The copy holds its own train objects, so marking one as needed leaves the source line's
      // flag false.
      var copy = new ZusiDisplayFile(file, line);
      var train = copy.Items[0].Tracks[0].Trains[0].Trains[0];
      train.IsNeeded = true;
      Assert.False(line.Tracks[0].Trains[0].Trains[0].IsNeeded);
      copy.SaveAs(target);

      var bytes = File.ReadAllBytes(target);
      // 0xF6 is ö in ISO-8859-1, showing Köln was written as one Latin-1 byte rather than UTF-8's
      // two.
      Assert.Contains((byte)0xF6, bytes);
      var saved = XDocument.Parse(Misc.ISO8859_1.GetString(bytes)).Root;
      File.Delete(target);

      Assert.Equal("Railway", saved.Name);
      // Only the needed train is saved, with the one track holding it, while the line's attributes
      // and the track's stations stay.
      var savedLine = Assert.Single(saved.Elements("Line"));
      Assert.Equal("basis.txt", savedLine.Attribute("AnnounceBasicData").Value);
      var track = Assert.Single(savedLine.Elements("Track"));
      var trains = Assert.Single(track.Elements("Trains"));
      Assert.Equal("RE 5", trains.Attribute("Timetable").Value);
      var savedTrain = Assert.Single(trains.Elements("Train"));
      Assert.Equal("10512", savedTrain.Attribute("Number").Value);
      Assert.Equal("Köln Hbf", savedTrain.Attribute("Destination").Value);
      Assert.Equal(new[] { "Bonn Hbf", "Remagen" }, track.Elements("Station").Select(s => s.Attribute("Name").Value));
      Assert.Equal("Bonn", track.Element("Station").Attribute("FplNameText").Value);
      Assert.Equal("1", track.Element("Station").Value);
    }

    [Fact]
    public void MissingFileGivesEmptyDocument()
    {
      Assert.Empty(new ZusiDisplayFile(Path.Combine(Path.GetTempPath(), "missing.xml")).Items);
    }

    [Fact]
    public void MultiValueStringSplitsAndJoinsFields()
    {
      // '|' splits into three fields, the empty one kept; reading past the end gives null, writing
      // past it is dropped, and Raw keeps the text as constructed.
      var mvs = new MultiValueString("a||b");

      Assert.Equal(3, mvs.Count);
      Assert.Equal("", mvs[1]);
      Assert.Null(mvs[3]);
      mvs[2] = "c";
      mvs[3] = "d";
      Assert.Equal("a||c", mvs.ToString());
      Assert.Equal("a||b", mvs.Raw);
      Assert.Equal("x;y", (string)new MultiValueString("x;y", ';'));
      Assert.Equal(new[] { "a", "", "c" }, mvs);
    }

    [Fact]
    public void CpuIdIsRead()
    {
      Assert.False(string.IsNullOrEmpty(Misc.CpuID()));
    }
  }
}
