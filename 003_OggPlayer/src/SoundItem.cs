/*
 * Holds one sound's settings and its audio stream, and owns and disposes that stream. A file path
 * with looping set gets a LoopStream over the file.
 */
using System;
using System.IO;
using NAudio.Wave;
using Solnetro;

namespace OggPlayer;

internal class SoundItem : Disposable
{
    #region Properties

    public int CutOffFreq { get; private set; }

    public bool Looping { get; private set; }

    public string SoundFile { get; private set; }

    public Stream SoundStream => _soundStream;

    public float Volume { get; private set; }

    #endregion Properties

    public SoundItem(string soundFile, double volume, int cutOffFreq, bool looping)
        : this((Stream)null, volume, cutOffFreq, looping)
    {
        SoundFile = soundFile;

        // Without looping, the stream stays null here and only the path is kept.
        if (looping)
        {
            _soundStream = new LoopStream(soundFile);
        }
    }

    public SoundItem(Stream stream, double volume, int cutOffFreq, bool looping)
    {
        _soundStream = stream;
        // Volume is clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
        Volume = Math.Max(0f, Math.Min(1f, (float)volume));
        CutOffFreq = cutOffFreq;
        Looping = looping;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Dispose(ref _soundStream);
        }
    }

    private Stream _soundStream;
}
