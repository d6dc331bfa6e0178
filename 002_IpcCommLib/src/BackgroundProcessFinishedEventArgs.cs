using System;

namespace IpcCommLib
{
    /// <summary>
    /// Handlers receive the helper's exit code through BackgroundProcessFinishedEventArgs.
    /// </summary>
    public delegate void BackgroundProcessFinishedEventHandler(object sender, BackgroundProcessFinishedEventArgs e);
    /// <summary>
    /// Arguments for the OnBackgroundProcessFinished event.
    /// </summary>
    public class BackgroundProcessFinishedEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// The exit code of the background process.
        /// 0 == success
        /// anything else == error
        /// </summary>
        public int ExitCode { get; private set; }
        #endregion

        public BackgroundProcessFinishedEventArgs(int exitCode)
        {
            // The value is stored as given; any nonzero code counts as an error.
            ExitCode = exitCode;
        }
    }
}
