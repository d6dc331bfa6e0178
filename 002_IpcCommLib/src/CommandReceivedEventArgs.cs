namespace IpcCommLib
{
    /// <summary>
    /// This does not derive from EventArgs, unlike the exit event's arguments.
    /// </summary>
    public class CommandReceivedEventArgs
    {
        #region Properties
        /// <summary>
        /// The command received from the other end.
        /// </summary>
        public IpcCommand Command { get; private set; }
        #endregion

        //ctor
        public CommandReceivedEventArgs(IpcCommand cmd)
        {
            // A null command is stored as given; handlers should not assume one.
            Command = cmd;
        }
    }

    public delegate void CommandReceivedEventHandler(object sender, CommandReceivedEventArgs e);
}
