// Stand-in of the sound card: the output device is not rebuilt here. WaveOut and WaveOutEvent
// consume the provider's data at the pace of its format and discard it, as a device would play it.
using System.Diagnostics;

namespace NAudio.Wave
{
    /// <summary>
    /// Plays an IWaveProvider on a thread of its own into nothing.
    /// </summary>
    public class WaveOut : IDisposable
    {
        private IWaveProvider _provider;
        private Thread _thread;
        private readonly ManualResetEvent _stopRequested = new(false);

        public float Volume { get; set; } = 1f;

        public PlaybackState PlaybackState { get; private set; } = PlaybackState.Stopped;

        /// <summary>
        /// Raised when the data has ended or Stop was called.
        /// </summary>
        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public void Init(IWaveProvider waveProvider)
        {
            _provider = waveProvider;
        }

        public void Play()
        {
            if (PlaybackState == PlaybackState.Playing)
            {
                return;
            }

            _stopRequested.Reset();
            PlaybackState = PlaybackState.Playing;
            _thread = new Thread(Consume) { IsBackground = true, Name = "WaveOut stand-in" };
            _thread.Start();
        }

        /// <summary>
        /// Asks the thread to stop and returns; PlaybackStopped follows from the thread.
        /// </summary>
        public void Stop()
        {
            _stopRequested.Set();
            PlaybackState = PlaybackState.Stopped;
        }

        /// <summary>
        /// Stops and waits for the thread, so the provider is no longer read afterwards.
        /// </summary>
        public void Dispose()
        {
            Stop();
            var thread = _thread;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join();
            }
        }

        private void Consume()
        {
            var bytesPerSecond = Math.Max(1, _provider.WaveFormat.AverageBytesPerSecond);
            var blockAlign = Math.Max(1, _provider.WaveFormat.BlockAlign);
            // A tenth of a second at a time, in whole blocks.
            var buffer = new byte[Math.Max(blockAlign, bytesPerSecond / 10 / blockAlign * blockAlign)];
            var clock = Stopwatch.StartNew();
            long consumed = 0;
            Exception error = null;

            try
            {
                while (!_stopRequested.WaitOne(0))
                {
                    var read = _provider.Read(buffer, 0, buffer.Length);
                    if (read == 0)
                    {
                        break;
                    }

                    consumed += read;
                    var due = (int)(consumed * 1000 / bytesPerSecond - clock.ElapsedMilliseconds);
                    if (due > 0 && _stopRequested.WaitOne(due))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }

            PlaybackState = PlaybackState.Stopped;
            PlaybackStopped?.Invoke(this, new StoppedEventArgs(error));
        }
    }

    /// <summary>
    /// The event-driven device; here the same stand-in as WaveOut.
    /// </summary>
    public class WaveOutEvent : WaveOut
    {
    }
}
