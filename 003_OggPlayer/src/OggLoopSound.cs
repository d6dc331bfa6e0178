using System;
using System.Threading.Tasks;
using NAudio.Wave;
using Solnetro;

namespace OggPlayer {
	/// <summary>
	/// Plays a looping sound item through its own WaveOut device; only built for items with looping
	/// enabled.
	/// </summary>
	internal class OggLoopSound : Disposable, IOggSound
	{
	    #region Properties

	    public SoundItem Item => _item;

	    /// <summary>
	    /// Returns true if successfully played.
	    /// </summary>
	    public bool Play()
	    {
	        // After Stop the device is released and null, so a stopped sound cannot be played
	        // again.
	        if (_waveOut != null)
	        {
	            PlayAsync();
	            return true;
	        }

	        return false;
	    }

	    /// <summary>
	    /// Returns true if successfully stopped.
	    /// </summary>
	    public bool Stop()
	    {
	        // Locked against the start in PlayAsync, so a released device is never played.
	        lock (_lock)
	        {
	            if (_waveOut != null)
	            {
	                _waveOut.Stop();
	                // Releasing the device lets a second Stop, or Dispose after Stop, return false
	                // without touching it.
	                Dispose(ref _waveOut);
	                return true;
	            }

	            return false;
	        }
	    }

	    public float Volume
	    {
	        // Throws once the sound has been stopped, since the device is then null.
	        get => _waveOut.Volume;
	        set => _waveOut.Volume = value;
	    }

	    #endregion Properties

	    public OggLoopSound(SoundItem item)
	    {
	        if (!item.Looping)
	        {
	            throw new ArgumentException("Looping is not enabled");
	        }

	        // The stream must be readable as wave data, which the LoopStream built for looping
	        // file items is.
	        if (item.SoundStream is not IWaveProvider)
	        {
	            throw new ArgumentException("Invalid sound sample");
	        }

	        _item = item;
	        _waveOut = new WaveOut();
	        _waveOut.Init(item.SoundStream as IWaveProvider);
	        _waveOut.Volume = item.Volume;
	    }

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing)
	        {
	            Stop();
	            Dispose(ref _item);
	        }
	    }

	    private async void PlayAsync()
	    {
	        // Playback is started on a worker thread so the caller is not blocked. A Stop or
	        // Dispose that came first has released the device, and nothing is played.
	        await Task.Run(() =>
	        {
	            lock (_lock)
	            {
	                _waveOut?.Play();
	            }
	        });
	    }

	    private SoundItem _item = null;
	    private WaveOut _waveOut = null;
	    private readonly object _lock = new();
	}
}
