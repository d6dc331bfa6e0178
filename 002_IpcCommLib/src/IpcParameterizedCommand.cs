using System;

namespace IpcCommLib
{
    //This is a totally generic Command object for carrying a designated type
    //and enforcing type-safe Argument
    [Serializable]
    public class IpcParameterizedCommand<T> : IpcCommand
    {
        #region Properties
        /// <summary>
        /// Hides the base Argument; code holding an IpcCommand reference still sees the untyped
        /// object.
        /// </summary>
        new public T Argument
        {
            // The cast throws InvalidCastException if the stored argument is not a T.
            get => (T)_argument;
        }
        #endregion

        public IpcParameterizedCommand(Int32 id, T argument) : base(id, argument)
        {
        }
    }
}
