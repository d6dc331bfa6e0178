using Solnetro;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace OggPlayer
{
    /// <summary>
    /// OGG audio player
    /// </summary>
    /// <seealso cref="Solnetro.Singleton&lt;OggPlayer.OggSoundPlayer&gt;" />
    public class OggSoundPlayer : Singleton<OggSoundPlayer>
    {
        //*********************************************************************/
        #region Constants
        /// <summary>
        /// The maximum volume.
        /// </summary>
        public const double MAX_VOLUME = 1.0;
        /// <summary>
        /// The sound cut off sampling frequency setting value.<para/>
        /// Cut off value(none: -1, equal to cut off value: 250 to 128000+)
        /// </summary>
        public const int CUTOFF_FREQ_OFF = -1;
        #endregion

        //*********************************************************************/
        #region Events
        /// <summary>
        /// Occurs when the sound file is played.
        /// </summary>
        public event DidPlayEventHandler DidPlay;
        /// <summary>
        /// Occurs when the sound file is about to be played.
        /// </summary>
        public event WillPlayEventHandler WillPlay;
        #endregion

        //*********************************************************************/
        #region Nested class
        /// <summary>
        /// Class AutoDispose current loop sound.
        /// </summary>
        /// <seealso cref="Solnetro.ThreadSafeVar&lt;OggPlayer.OggLoopSound&gt;" />
        private class CurrentLoopSound : ThreadSafeVar<OggLoopSound>
        {
            public CurrentLoopSound()
                :base()
            {

            }

            public bool HasValue 
            {
                // True only while a loop sound is set; Clear disposes it.
                get => Value != null;
            }

            /// <summary>
            /// Reads and writes run under the lock so the loop sound can't be disposed or replaced
            /// in the middle. With no loop sound, the getter returns 0 and the setter does nothing;
            /// the value is not kept for a later loop.
            /// </summary>
            public float Volume
            {
                get
                {
                    lock (_lock)
                    {
                        return (_value != null) ? 
                            _value.Volume  : 0;
                    }
                }
                set
                {
                    lock (_lock)
                    {
                        if (_value != null)
                        {
                            _value.Volume = value;
                        }
                    }
                }
            }

            public void Clear()
            {
                // Uses the same lock as Volume so a concurrent volume change never touches a sound
                // while it is being disposed.
                lock (_lock)
                {
                    Dispose(ref _value);
                }
            }
        }
        #endregion

        //*********************************************************************/
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="OggSoundPlayer"/> class.
        /// </summary>
        public OggSoundPlayer()
            :base()
        {
            // The worker starts with the first instance and runs for its whole lifetime. DoWork
            // runs on a thread-pool thread, and completion sets _completedEvent for Destroy_impl.
            _player = new BackgroundWorker { WorkerSupportsCancellation = true };
            _player.DoWork += PlayLoop;
            _player.RunWorkerCompleted += PlayLoopCompleted;
            _player.RunWorkerAsync();
        }

        //*********************************************************************/
        #region IDisposable Support
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Release the sounds first, then the worker, then the events the worker waits on.
                _currentLoopSound.Clear();
                Dispose(ref _ogg);
                Dispose(ref _player);
                Dispose(ref _completedEvent);
                Dispose(ref _haveJobsEvent);
            }
        }
        #endregion
        #endregion

        //*********************************************************************/
        #region Public methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
        }
        #endregion

        //*********************************************************************/
        #region Core
        /// <summary>
        /// Called when the sound file is played.
        /// </summary>
        /// <param name="item">The sound item.</param>
        /// <param name="isLastSound">if set to <c>true</c> [is last sound].</param>
        private void OnDidPlay(SoundItem item, bool isLastSound)
        {
            // A stream item has no file name, so listeners get the fixed text "sound stream". This
            // can run on the worker thread or on the caller's thread of Cancel and StopSoundLoop.
            DidPlay?.Invoke(sender: this, new DidPlayEventArgs(
                string.IsNullOrEmpty(item.SoundFile) ? 
                    "sound stream" : item.SoundFile, isLastSound));
        }

        /// <summary>
        /// Called when the sound file is about to be played.
        /// </summary>
        /// <param name="item">The sound item.</param>
        private void OnWillPlay(SoundItem item)
        {
            WillPlay?.Invoke(sender: this, new WillPlayEventArgs(
                string.IsNullOrEmpty(item.SoundFile) ?
                    "sound stream" : item.SoundFile));
        }

        /// <summary>
        /// Plays the loop completed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void PlayLoopCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // set worker completed event
            _completedEvent.Set();
        }

        /// <summary>
        /// Plays the loop.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        private void PlayLoop(object sender, DoWorkEventArgs e)
        {
            // Single consumer of _sounds: items play strictly one after another in enqueue order.
            var worker = sender as BackgroundWorker;
            var waitEvent = new AutoResetEvent(false);
            // Cancellation is checked only between items. A sound that is already playing keeps
            // the worker busy until it stops, because WaitOne has no time limit.
            while (!worker.CancellationPending)
            {
                // can dequeue?
                if (_sounds.TryDequeue(out var item))
                {
                    // play
                    try
                    {
                        // load
                        _ogg = new OggSound(item);

                        // call handler
                        OnWillPlay(item);

                        // play sound file
                        if (_ogg.Play())
                        {
                            // wait for completing play
                            _ogg.WaitOne();
                        }

                        // call handler
                        OnDidPlay(item, _sounds.IsEmpty);

                        // release finished sound
                        _ogg.Destroy(ref _ogg);

                        // interval
                        waitEvent.Reset();
                        // Nothing sets this event, so this is a fixed 80 ms gap between
                        // consecutive sounds.
                        waitEvent.WaitOne(80);
                    }
                    catch (Exception ex)
                    {
                        // error
                        if (!string.IsNullOrEmpty(item.SoundFile))
                        {
                            // Exceptions thrown by WillPlay or DidPlay handlers also end up here.
                            // They only skip the rest of that item; the loop goes on.
                            Log.ErrorFormat("{0}: {1}",
                                item.SoundFile,
                                ex.ToString());
                        }
                        else
                        {
                            Log.ErrorFormat("playing stream failed: {0}",
                                ex.ToString());
                        }
                    }
                    finally
                    {
                        // Releases the sound when playing or a handler threw. On success _ogg is
                        // already null, so this does nothing.
                        _ogg?.Destroy(ref _ogg);
                    }
                }
                else
                {
                    // Sleeps until an item is enqueued or Destroy_impl wakes it. Items added while
                    // a sound plays are found by the next TryDequeue, so a missed signal loses no
                    // work.
                    _haveJobsEvent.WaitOne();
                }
            }

            if (_ogg != null)
            {
                _ogg.Stop();
                _ogg.Destroy(ref _ogg);
            }
        }
        #endregion

        //*********************************************************************/
        #region Private methods
        private void Cancel_impl()
        {
            // clear queue
            while (_sounds.TryDequeue(out var _))
            {
            }
            // stop OggSound; read once, as the worker releases it as soon as it has stopped
            var ogg = _ogg;
            var item = ogg?.Item;
            if ((ogg != null) && 
                ogg.Stop())
            {
                // DidPlay is raised only when Stop really halted a playing sound, so an idle
                // player sends no event.
                OnDidPlay(item, isLastSound: true);
            }
        }

        private void Destroy_impl()
        {
            // stop and destroy BackgroundWorker
            _player.CancelAsync();
            // CancelAsync only sets a flag. This wakes a worker blocked on an empty queue so it
            // can see the flag and leave.
            _haveJobsEvent.Set();
            // A sound still playing is stopped, so the worker finishes it and leaves.
            _ogg?.Stop();
            // Gives up after 11 s, and returns whether or not the worker has finished.
            _completedEvent.WaitOne(11000);
        }

        private static bool IsValidSoundFile_impl(string soundFilePath)
        {
            return OggSound.IsValid(soundFilePath);
        }

        private void PlaySound_impl(string soundFile, double volume, int cutOffFreq,
            bool stopCurrent, bool looping)
        {
            // check
            if (string.IsNullOrEmpty(soundFile))
            {
                // An empty path is ignored without raising any event.
                return;
            }

            // play
            if (looping)
            {
                // play loop
                PlaySoundLoopAsync(new SoundItem(soundFile, volume, cutOffFreq, looping: true));
            }
            else
            {
                // can cancel?
                if (stopCurrent)
                {
                    // cancel
                    Cancel_impl();
                }

                // enqueue sound req
                _sounds.Enqueue(new SoundItem(soundFile, volume, cutOffFreq, looping: false));
                // Signal after enqueuing so the woken worker is sure to find the item.
                _haveJobsEvent.Set();
            }
        }

        /// <summary>
        /// The stream is read later on the worker thread when its turn comes, so it has to stay
        /// open and unused by others until then.
        /// </summary>
        private void PlaySound_impl(Stream stream, double volume, int cutOffFreq,
            bool stopCurrent, bool looping)
        {
            // check
            if (stream == null)
            {
                return;
            }

            // play
            if (looping)
            {
                // play loop
                PlaySoundLoopAsync(new SoundItem(stream, volume, cutOffFreq, looping: true));
            }
            else
            {
                // can cancel?
                if (stopCurrent)
                {
                    // cancel
                    Cancel_impl();
                }

                // enqueue sound req
                _sounds.Enqueue(new SoundItem(stream, volume, cutOffFreq, looping: false));
                // Signal after enqueuing so the woken worker is sure to find the item.
                _haveJobsEvent.Set();
            }
        }

        private void SetVolume_impl(float volume)
        {
            // Clamps to 0..1, so 1.5 becomes 1 and -0.2 becomes 0. Only the current loop sound is
            // affected, not queued or playing one-shot sounds.
            _currentLoopSound.Volume = Math.Max(0, Math.Min(1, volume));
        }

        private void StopSoundLoop_impl()
        {
            // Under the same lock as starting a loop, so two callers never stop the same sound.
            lock (_currentLoopSound)
            {
                if (_currentLoopSound.HasValue)
                {
                    // DidPlay is raised before the sound is disposed, while its Item can still be
                    // read.
                    OnDidPlay(_currentLoopSound.Value.Item, isLastSound: true);
                    _currentLoopSound.Clear();
                }
            }
        }

        /// <summary>
        /// Returns to the caller at once. Stopping the old loop and starting the new one happens on
        /// a thread-pool thread.
        /// </summary>
        private async void PlaySoundLoopAsync(SoundItem soundItem)
        {
            await Task.Run(()=>
            {
                // Only one loop sound is kept: the previous one is stopped, reported and disposed
                // first, under a lock, so a loop started at the same time waits for this one.
                lock (_currentLoopSound)
                {
                    try
                    {
                        StopSoundLoop_impl();
                        // start loop sound
                        _currentLoopSound.Value = new OggLoopSound(soundItem);
                        OnWillPlay(soundItem);
                        // WillPlay is raised before playback starts, matching the order used for
                        // one-shot sounds.
                        _currentLoopSound.Value.Play();
                    }
                    catch (Exception ex)
                    {
                        // error; nothing is left to throw on the thread pool
                        Log.ErrorFormat("playing loop failed: {0}", ex.ToString());
                    }
                }
            });
        }
        #endregion

        //*********************************************************************/
        #region Public static methods
        /// <summary>
        /// Adds the handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public static void AddHandler(DidPlayEventHandler handler)
        {
            Instance.DidPlay += handler;
        }

        /// <summary>
        /// Adds the handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public static void AddHandler(WillPlayEventHandler handler)
        {
            Instance.WillPlay += handler;
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public static void Cancel()
        {
            Instance.Cancel_impl();
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public static void Destroy()
        {
            if (CheckInstance())
            {
                // The worker is stopped before Dispose releases the events it waits on.
                Instance.Destroy_impl();
                Instance.Dispose();
            }
        }

        /// <summary>
        /// Determines whether [is valid sound file] [the specified sound file path].
        /// </summary>
        /// <param name="soundFilePath">The sound file path.</param>
        /// <returns><c>true</c> if [is valid sound file] [the specified sound file path]; otherwise, <c>false</c>.</returns>
        public static bool IsValidSoundFile(string soundFilePath)
        {
            return IsValidSoundFile_impl(soundFilePath);
        }

        /// <summary>
        /// Plays the sound.
        /// </summary>
        /// <param name="soundFilePath">The sound file path.</param>
        /// <param name="stopCurrent">if set to <c>true</c> [stop current].</param>
        public static void PlaySound(string soundFilePath, bool stopCurrent)
        {
            // Full volume and no cut-off.
            Instance.PlaySound_impl(soundFilePath, MAX_VOLUME, CUTOFF_FREQ_OFF, stopCurrent,
                looping: false);
        }

        /// <summary>
        /// Plays the sound.
        /// </summary>
        /// <param name="stream">The information.</param>
        /// <param name="stopCurrent">if set to <c>true</c> [stop current].</param>
        public static void PlaySound(Stream stream, bool stopCurrent)
        {
            Instance.PlaySound_impl(stream, MAX_VOLUME, CUTOFF_FREQ_OFF, stopCurrent,
                looping: false);
        }

        /// <summary>
        /// Plays the sound.
        /// </summary>
        /// <param name="soundFile">The sound file path.</param>
        /// <param name="volume">The volume.</param>
        /// <param name="cutOffFreq">The cut off frequency.</param>
        /// <param name="stopCurrent">if set to <c>true</c> [stop current].</param>
        public static void PlaySound(string soundFile, double volume, int cutOffFreq, 
            bool stopCurrent)
        {
            Instance.PlaySound_impl(soundFile, volume, cutOffFreq, stopCurrent,
                looping: false);
        }

        /// <summary>
        /// Plays the sound.
        /// </summary>
        /// <param name="stream">The information.</param>
        /// <param name="volume">The volume.</param>
        /// <param name="cutOffFreq">The cut off frequency.</param>
        /// <param name="stopCurrent">if set to <c>true</c> [stop current].</param>
        public static void PlaySound(Stream stream, double volume, int cutOffFreq,
            bool stopCurrent)
        {
            Instance.PlaySound_impl(stream, volume, cutOffFreq, stopCurrent,
                looping: false);
        }

        /// <summary>
        /// Plays the sound loop.
        /// </summary>
        /// <param name="soundFilePath">The sound file path.</param>
        public static void PlaySoundLoop(string soundFilePath)
        {
            // stopCurrent is not used on the looping path, so queued one-shot sounds keep playing
            // alongside the loop.
            Instance.PlaySound_impl(soundFilePath, MAX_VOLUME, CUTOFF_FREQ_OFF, stopCurrent: true,
                looping: true);
        }

        /// <summary>
        /// Plays the sound loop.
        /// </summary>
        /// <param name="stream">The information.</param>
        public static void PlaySoundLoop(Stream stream)
        {
            Instance.PlaySound_impl(stream, MAX_VOLUME, CUTOFF_FREQ_OFF, stopCurrent: true,
                looping: true);
        }

        /// <summary>
        /// Plays the sound loop.
        /// </summary>
        /// <param name="soundFile">The sound file path.</param>
        /// <param name="volume">The volume.</param>
        /// <param name="cutOffFreq">The cut off frequency.</param>
        public static void PlaySoundLoop(string soundFile, double volume, int cutOffFreq)
        {
            Instance.PlaySound_impl(soundFile, volume, cutOffFreq, stopCurrent: true,
                looping: true);
        }

        /// <summary>
        /// Plays the sound loop.
        /// </summary>
        /// <param name="stream">The information.</param>
        /// <param name="volume">The volume.</param>
        /// <param name="cutOffFreq">The cut off frequency.</param>
        public static void PlaySoundLoop(Stream stream, double volume, int cutOffFreq)
        {
            Instance.PlaySound_impl(stream, volume, cutOffFreq, stopCurrent: true,
                looping: true);
        }

        /// <summary>
        /// Removes the handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public static void RemoveHandler(DidPlayEventHandler handler)
        {
            Instance.DidPlay -= handler;
        }

        /// <summary>
        /// Removes the handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public static void RemoveHandler(WillPlayEventHandler handler)
        {
            Instance.WillPlay -= handler;
        }

        /// <summary>
        /// Sets the volume.
        /// </summary>
        /// <param name="volume">The volume.</param>
        public static void SetVolume(float volume)
        {
            Instance.SetVolume_impl(volume);
        }

        /// <summary>
        /// Stops the sound loop.
        /// </summary>
        public static void StopSoundLoop()
        {
            Instance.StopSoundLoop_impl();
        }
        #endregion

        //*********************************************************************/
        #region Protected/Private fields
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Filled on caller threads and drained only by the worker, and by Cancel_impl.
        /// </summary>
        private readonly ConcurrentQueue<SoundItem> _sounds = new();
        private readonly CurrentLoopSound _currentLoopSound = new();
#nullable disable
        /// <summary>
        /// Holds the sound the worker is playing; set and released by PlayLoop and read by
        /// Cancel_impl.
        /// </summary>
        private OggSound _ogg;
        private BackgroundWorker _player;
        private AutoResetEvent _completedEvent = new(false);
        /// <summary>
        /// Auto-reset: each Set releases one wait of the worker.
        /// </summary>
        private AutoResetEvent _haveJobsEvent = new(false);
#nullable enable
        #endregion
    }
}
