using OggPlayer;

namespace Examples
{
  /// <summary>
  /// ogg file1.ogg file2.ogg ...: queues the files and prints each WillPlay and DidPlay as it comes.
  /// </summary>
  static class OggPlayerExample
  {
    public static void Run(string[] args)
    {
      using var done = new ManualResetEventSlim(args.Length == 0);

      OggSoundPlayer.AddHandler((WillPlayEventHandler)((s, e) => Console.WriteLine($"will play {e.File}")));
      OggSoundPlayer.AddHandler((DidPlayEventHandler)((s, e) =>
      {
        Console.WriteLine($"did play {e.File}{(e.IsLastSound ? " (last)" : "")}");
        if (e.IsLastSound) { done.Set(); }
      }));

      foreach (var file in args)
      {
        Console.WriteLine($"{file}: {(OggSoundPlayer.IsValidSoundFile(file) ? "queued" : "not a valid Ogg Vorbis file")}");
        OggSoundPlayer.PlaySound(file, false);
      }

      done.Wait();
      OggSoundPlayer.Destroy();
    }
  }
}
