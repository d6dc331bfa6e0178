/*
 * Wraps a wave stream so reads never run dry: when the source ends, it rewinds to the start and
 * keeps filling the caller's buffer. Length, position and format all come straight from the
 * source.
 */
using System;
using NAudio.Wave;

namespace OggPlayer;

public class LoopStream(WaveStream source) : WaveStream
{
    public LoopStream(string waveFile) : this(new WaveFileReader(waveFile))
    {
    }

    #region Properties

    public override long Length => _source.Length;

    public override long Position
    {
        get => _source.Position;
        set => _source.Position = value;
    }

    public override WaveFormat WaveFormat => _source.WaveFormat;

    #endregion Properties

    public override int Read(byte[] buffer, int offset, int count)
    {
        var totalBytesRead = 0;

        while (totalBytesRead < count)
        {
            var bytesRead = _source.Read(buffer, offset + totalBytesRead, count - totalBytesRead);
            if (bytesRead == 0)
            {
                // An empty source returns 0 bytes at position 0, and without this break the loop
                // would spin forever.
                if (_source.Position == 0L)
                {
                    break;
                }

                _source.Position = 0L;
            }

            totalBytesRead += bytesRead;
        }

        return totalBytesRead;
    }

    private readonly WaveStream _source = source ?? throw new ArgumentNullException(nameof(source));
}
