using ZusiDisplayLib;

namespace Examples
{
  /// <summary>
  /// display file.xml [line target.xml train ...]: prints the lines, tracks and trains of a display
  /// file, and saves a copy of one line (numbered from 0) with the trains named by their number.
  /// display catalogue.zda station: looks a station up by name, abbreviation or timetable name.
  /// </summary>
  static class ZusiDisplayExample
  {
    public static void Run(string[] args)
    {
      if (args.Length == 2 && args[0].EndsWith(".zda", StringComparison.OrdinalIgnoreCase))
      {
        var bst = new Betriebsstellen(args[0]);
        var found = bst.GetBetriebsstelleFromTimeTableName(args[1]);
        Console.WriteLine($"{bst.Names?.Count ?? 0} stations; {args[1]}: abbreviation {bst.GetAbbrForStationName(args[1])}, " +
          $"by abbreviation {bst.GetBetriebsstelleFromAbbreviation(args[1])}, by timetable name {found?.ToString() ?? "none"}");
        return;
      }

      var file = new ZusiDisplayFile(args[0]);

      for (int l = 0; l < file.Items.Count; l++)
      {
        Console.WriteLine($"line {l}: {file.Items[l].Folder}");
        foreach (var track in file.Items[l].Tracks)
        {
          Console.WriteLine($"  track: {string.Join(", ", track.Stations.Select(s => s.Name))}");
          foreach (var trains in track.Trains)
            Console.WriteLine($"    {trains.Timetable}: {string.Join(", ", trains.Trains.Select(t => $"{t.Type} {t.Number} to {t.Destination}"))}");
        }
      }

      if (args.Length > 3)
      {
        var copy = new ZusiDisplayFile(file, file.Items[int.Parse(args[1])]);
        var wanted = args.Skip(3).ToHashSet();
        foreach (var train in copy.Items[0].Tracks.SelectMany(t => t.Trains).SelectMany(t => t.Trains))
          train.IsNeeded = wanted.Contains(train.Number);
        copy.SaveAs(args[2]);
        Console.WriteLine($"saved line {args[1]} with trains {string.Join(", ", wanted)} to {args[2]}");
      }
    }
  }
}
