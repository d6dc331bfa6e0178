/*
 * Declares the handler signatures and payloads for playback events: one before a sound file plays
 * and one after, the latter also telling whether it was the last sound.
 */
using System;

namespace OggPlayer
{
    #region Event Handlers and Args for Did-Play

    public delegate void DidPlayEventHandler(object sender, DidPlayEventArgs e);

    public class DidPlayEventArgs : EventArgs
    {
        public string File
        {
            get;
            private set;
        }

        public bool IsLastSound
        {
            get;
            private set;
        }

        /// <summary>
        /// Both values are fixed here, and the private setters keep the args read-only for
        /// handlers.
        /// </summary>
        public DidPlayEventArgs(string file, bool isLastSound)
        {
            File = file;
            IsLastSound = isLastSound;
        }
    }
    #endregion

    #region Event Handlers and Args for Will-Play

    public delegate void WillPlayEventHandler(object sender, WillPlayEventArgs e);

    public class WillPlayEventArgs : EventArgs
    {
        public string File
        {
            get;
            private set;
        }


        public WillPlayEventArgs(string file)
        {
            File = file;
        }
    }
    #endregion
}
