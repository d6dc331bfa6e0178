// Replacement of NAudio.Vorbis's VorbisWaveReader, which is not served here: a WaveStream that
// hands the decoding on to the NVorbis package.
using NAudio.Wave;
using NVorbis;

namespace NAudio.Vorbis
{
    /// <summary>
    /// Reads an Ogg Vorbis file or stream as IEEE float samples at the file's rate and channels.
    /// </summary>
    public class VorbisWaveReader : WaveStream
    {
        private readonly VorbisReader _reader;
        private readonly WaveFormat _waveFormat;
        private float[] _samples = [];

        /// <summary>
        /// Opens the file; throws when it is missing or holds no Vorbis stream.
        /// </summary>
        public VorbisWaveReader(string fileName)
            : this(new VorbisReader(fileName))
        {
        }

        /// <summary>
        /// Reads the stream; with closeOnDispose false the caller's stream stays open.
        /// </summary>
        public VorbisWaveReader(Stream source, bool closeOnDispose)
            : this(new VorbisReader(source, closeOnDispose))
        {
        }

        private VorbisWaveReader(VorbisReader reader)
        {
            _reader = reader;
            _waveFormat = WaveFormat.CreateIeeeFloatWaveFormat(reader.SampleRate, reader.Channels);
        }

        public override WaveFormat WaveFormat => _waveFormat;

        public override long Length => _reader.TotalSamples * _waveFormat.BlockAlign;

        public override long Position
        {
            get => _reader.SamplePosition * _waveFormat.BlockAlign;
            set => _reader.SamplePosition = value / _waveFormat.BlockAlign;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Whole sample frames only; each float sample takes four bytes.
            var wanted = count / _waveFormat.BlockAlign * _reader.Channels;
            if (_samples.Length < wanted)
            {
                _samples = new float[wanted];
            }

            var read = _reader.ReadSamples(_samples, 0, wanted);
            Buffer.BlockCopy(_samples, 0, buffer, offset, read * sizeof(float));
            return read * sizeof(float);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _reader.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
