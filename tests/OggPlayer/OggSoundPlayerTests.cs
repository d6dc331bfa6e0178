using System.Collections.Concurrent;
using OggPlayer;

namespace Tests.OggPlayer
{
  /// <summary>
  /// The player is one instance per process, so its tests run one after another in this class.
  /// </summary>
  public class OggSoundPlayerTests
  {
    /// <summary>
    /// The player's worker would hold xunit's synchronization context open for good, so the
    /// instance is made on a thread without one.
    /// </summary>
    static OggSoundPlayerTests() => Task.Run(() => OggSoundPlayer.Instance).Wait();

    private static string Sound(string name) => Path.Combine(AppContext.BaseDirectory, "OggPlayer", "Sounds", name);

    /// <summary>
    /// Records WillPlay and DidPlay as "will file" and "did file last".
    /// </summary>
    private sealed class Recorder : IDisposable
    {
      public readonly BlockingCollection<string> Events = new();

      public Recorder()
      {
        OggSoundPlayer.AddHandler(OnWillPlay);
        OggSoundPlayer.AddHandler(OnDidPlay);
      }

      private void OnWillPlay(object sender, WillPlayEventArgs e) => Events.Add($"will {Path.GetFileName(e.File)}");

      private void OnDidPlay(object sender, DidPlayEventArgs e) => Events.Add($"did {Path.GetFileName(e.File)} {e.IsLastSound}");

      public string Next()
      {
        Assert.True(Events.TryTake(out var e, 5000), "no event came");
        return e;
      }

      public void Dispose()
      {
        OggSoundPlayer.RemoveHandler(OnWillPlay);
        OggSoundPlayer.RemoveHandler(OnDidPlay);
      }
    }

    [Fact]
    public void QueuedSoundsPlayInOrder()
    {
      using var rec = new Recorder();

      OggSoundPlayer.PlaySound(Sound("one.ogg"), false);
      OggSoundPlayer.PlaySound(Sound("two.ogg"), 0.5, OggSoundPlayer.CUTOFF_FREQ_OFF, false);

      Assert.Equal("will one.ogg", rec.Next());
      Assert.Equal("did one.ogg False", rec.Next());
      Assert.Equal("will two.ogg", rec.Next());
      Assert.Equal("did two.ogg True", rec.Next());

      using var stream = File.OpenRead(Sound("one.ogg"));
      OggSoundPlayer.PlaySound(stream, false);

      Assert.Equal("will sound stream", rec.Next());
      Assert.Equal("did sound stream True", rec.Next());
    }

    [Fact]
    public void CancelDropsQueueAndStopsCurrentSound()
    {
      using var rec = new Recorder();

      OggSoundPlayer.PlaySound(Sound("one.ogg"), false);
      OggSoundPlayer.PlaySound(Sound("two.ogg"), false);
      Assert.Equal("will one.ogg", rec.Next());
      Thread.Sleep(50);
      OggSoundPlayer.Cancel();

      // Cancel's DidPlay and the worker's; two.ogg never plays.
      Assert.Equal("did one.ogg True", rec.Next());
      Assert.Equal("did one.ogg True", rec.Next());
      Assert.False(rec.Events.TryTake(out _, 300));

      OggSoundPlayer.PlaySound(Sound("one.ogg"), false);
      Assert.Equal("will one.ogg", rec.Next());
      Thread.Sleep(50);
      OggSoundPlayer.PlaySound(Sound("two.ogg"), true);

      // Cancel's DidPlay and the worker's; the queue may already hold the new sound for the latter.
      var stopped = new[] { rec.Next(), rec.Next() };
      Assert.Contains("did one.ogg True", stopped);
      Assert.All(stopped, e => Assert.StartsWith("did one.ogg", e));
      Assert.Equal("will two.ogg", rec.Next());
      Assert.Equal("did two.ogg True", rec.Next());
      Assert.False(rec.Events.TryTake(out _, 300));
    }

    [Fact]
    public void EmptyPathIsIgnoredAndOnlyOggIsValid()
    {
      using var rec = new Recorder();

      OggSoundPlayer.PlaySound("", false);
      OggSoundPlayer.PlaySoundLoop("");

      Assert.False(rec.Events.TryTake(out _, 300));
      Assert.True(OggSoundPlayer.IsValidSoundFile(Sound("one.ogg")));
      Assert.False(OggSoundPlayer.IsValidSoundFile(Sound("text.txt")));
      Assert.False(OggSoundPlayer.IsValidSoundFile(Sound("missing.ogg")));
    }

    [Fact]
    public void WaveLoopPlaysUntilStopped()
    {
      using var rec = new Recorder();

      OggSoundPlayer.PlaySoundLoop(Sound("loop.wav"), 0.8, OggSoundPlayer.CUTOFF_FREQ_OFF);

      Assert.Equal("will loop.wav", rec.Next());
      // Longer than the file, so it has looped at least once.
      Thread.Sleep(500);
      Assert.False(rec.Events.TryTake(out _));
      OggSoundPlayer.SetVolume(0.5f);
      OggSoundPlayer.StopSoundLoop();

      Assert.Equal("did loop.wav True", rec.Next());
      OggSoundPlayer.StopSoundLoop();
      Assert.False(rec.Events.TryTake(out _, 300));

      // A stream that is no wave data plays nothing; two loops at once leave the second playing.
      OggSoundPlayer.PlaySoundLoop(File.OpenRead(Sound("one.ogg")));
      Assert.False(rec.Events.TryTake(out _, 300));
      OggSoundPlayer.PlaySoundLoop(Sound("loop.wav"));
      OggSoundPlayer.PlaySoundLoop(Sound("loop.wav"));

      Assert.Equal(new[] { "will loop.wav", "did loop.wav True", "will loop.wav" }, new[] { rec.Next(), rec.Next(), rec.Next() });
      OggSoundPlayer.StopSoundLoop();
      Assert.Equal("did loop.wav True", rec.Next());
      Assert.False(rec.Events.TryTake(out _, 300));
    }

    [Fact]
    public void SoundsReleasedWhilePlayingStopQuietly()
    {
      var sound = new OggSound(new SoundItem(Sound("one.ogg"), 1, OggSoundPlayer.CUTOFF_FREQ_OFF, looping: false));
      Assert.True(sound.Play());
      sound.Dispose();

      var loop = new OggLoopSound(new SoundItem(Sound("loop.wav"), 1, OggSoundPlayer.CUTOFF_FREQ_OFF, looping: true));
      Assert.True(loop.Play());
      loop.Dispose();
      Assert.False(loop.Play());
    }
  }
}
