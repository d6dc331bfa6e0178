using NAudio.Vorbis;
using NAudio.Wave;
using Solnetro;
using System;
using System.Threading;

namespace OggPlayer
{
    /// <summary>
    /// Class Ogg sound.
    /// </summary>
    /// <seealso cref="Solnetro.Disposable" />
    internal class OggSound : Disposable,
        IOggSound
    {
        //*********************************************************************/
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OggSound"/> class.
        /// </summary>
        /// <param name="item">The sound item.</param>
        public OggSound(SoundItem item)
        {
            // Load failures are only logged, so an instance can exist with no output device. Play
            // and Stop then return false instead of throwing, and no sound plays.
            try
            {
                // load
                _item = item;
                // For a stream, closeOnDispose is false, so disposing the reader leaves the
                // caller's stream open. A file path is opened and closed by the reader itself.
                _vorbis = (item.SoundStream != null) ?
                    new VorbisWaveReader(item.SoundStream, false) :
                    new VorbisWaveReader(item.SoundFile);
                _wave = new WaveOutEvent();
                _wave.Init(_vorbis);
                _wave.Volume = item.Volume;
                // Fires both when the sound reaches its end and when Stop is called, so WaitOne
                // returns in either case.
                _wave.PlaybackStopped += (s, e) => _stoppedEvent.Set();
            }
            catch (Exception ex)
            {
                _log.Debug(ex.ToString());
            }
        }

        #endregion

        //*********************************************************************/
        #region Destructor
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources; the device goes first, so it no longer reads the item
                // and its PlaybackStopped has set the event before that is released
                Dispose(ref _wave);
                Dispose(ref _item);
                Dispose(ref _stoppedEvent);
                // _vorbis is typed as IWaveProvider, which has no Dispose, so the reader is
                // reached through this type test.
                if (_vorbis is IDisposable vorbisDisposable)
                {
                    vorbisDisposable.Dispose();
                    _vorbis = null;
                }
            }
        }

        /// <summary>
        /// Destroys the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        public void Destroy(ref OggSound target)
        {
            // dispose
            Dispose();

            // destroy
            target = null;
        }

        #endregion

        //*********************************************************************/
        #region Public static methods

        /// <summary>
        /// Determines whether [is valid] [the specified sound file path].
        /// </summary>
        /// <param name="soundFilePath">The sound file path.</param>
        /// <returns><c>true</c> if the specified sound file path is valid; otherwise, <c>false</c>.</returns>
        public static bool IsValid(string soundFilePath)
        {
            try
            {
                // Opening the reader parses the Ogg Vorbis headers. Any exception, including a
                // missing file, counts as invalid, and the reader is closed again at once.
                using var vorbis = new VorbisWaveReader(soundFilePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        //*********************************************************************/
        #region Public properties

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <value>The item.</value>
        public SoundItem Item => _item;

        /// <summary>
        /// Gets or sets the volume, from 0.0 to 1.0.
        /// </summary>
        /// <value>The volume.</value>
        public float Volume
        {
            get => _wave.Volume;
            set => _wave.Volume = value;
        }

        /// <summary>
        /// Occurs when the wave stops playing.
        /// </summary>
        public event EventHandler<StoppedEventArgs> PlaybackStopped
        {
            // When loading failed, subscriptions are dropped without notice and removal does
            // nothing.
            add
            {
                if (_wave != null)
                {
                    _wave.PlaybackStopped += value;
                }
            }
            remove
            {
                if (_wave != null)
                {
                    _wave.PlaybackStopped -= value;
                }
            }
        }
        #endregion

        //*********************************************************************/
        #region Public methods

        /// <summary>
        /// Plays this instance.
        /// </summary>
        /// <returns>(true) success; (false) failed</returns>
        public bool Play()
        {
            if (_wave != null)
            {
                // Cleared before starting so a stop signal left over from an earlier run can't
                // release WaitOne early.
                _stoppedEvent.Reset();
                _wave.Play();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        /// <returns>(true) success; (false) failed</returns>
        public bool Stop()
        {
            // Only a sound that is actually playing counts; callers read false as "nothing was
            // halted".
            if (_wave is { PlaybackState: PlaybackState.Playing } wave)
            {
                wave.Stop();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits until playback has stopped.
        /// </summary>
        /// <returns>(true) success; (false) failed/timeout</returns>
        public bool WaitOne()
        {
            // Waits with no time limit until PlaybackStopped fires, so call it only after Play
            // returned true.
            return _stoppedEvent.WaitOne();
        }

        #endregion

        //*********************************************************************/
        #region Private fields
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(OggSound));
        private SoundItem _item;
        private IWaveProvider _vorbis;
        private WaveOutEvent _wave;
        private AutoResetEvent _stoppedEvent = new(false);
        #endregion
    }
}
