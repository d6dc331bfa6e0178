using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace IpcCommLib
{
    [Serializable]
    public class IpcCommand
    {
        #region Protected members
        /// <summary>
        /// Set only by the two-argument constructor; derived classes read it through typed
        /// properties.
        /// </summary>
        protected object _argument = null;
        protected const Int32 _IDHello = 1;
        protected const Int32 _IDAck = 2;
        protected const Int32 _IDNack = 3;
        protected const Int32 _IDQuit = 4;
        #endregion

        #region Private members
        private readonly Int32 _id;
        #endregion

        #region Properties
        /// <summary>
        /// An object that is sent along with the command.
        /// This will be the contents of the Notify message.
        /// </summary>
        public object Argument
        {
            get => _argument;
        }

        /// <summary>
        /// An numeric ID indicating the type of command.
        /// This will be the msgType of the underlying message.
        /// </summary>
        public Int32 ID
        {
            get => _id;
        }
        #endregion

        #region Public class-level methods
        /// <summary>
        /// Parses an IpcCommand out of a set of binary data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IpcCommand CreateCommand(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                // Always yields a base IpcCommand, never a NackCommand or parameterized type, so
                // typed properties like Reason are lost after a round trip. Null or malformed data
                // makes this throw.
                return JsonSerializer.Deserialize<IpcCommand>(ms);
            }
        }
        #endregion

        #region Predefined commands
        /// <summary>
        /// These shared instances have no argument; reuse them instead of allocating new ones per
        /// message.
        /// </summary>
        [NonSerialized]
        public static IpcCommand Hello = new IpcCommand(_IDHello);
        [NonSerialized]
        public static IpcCommand Ack = new IpcCommand(_IDAck);
        [NonSerialized]
        public static IpcCommand Quit = new IpcCommand(_IDQuit);
        #endregion

        #region Public ctors
        /// <summary>
        /// Any integer is accepted; only 1 to 4 have named constants.
        /// </summary>
        public IpcCommand(Int32 id)
        {
            _id = id;
        }
        [JsonConstructor]
        public IpcCommand(Int32 id, Object argument)
        {
            _argument = argument;
            _id = id;
        }
        #endregion

        #region Dump
        /// <summary>
        /// Return a string describing the content of the command.
        /// This is useful for debug.
        /// </summary>
        /// <returns></returns>
        public string Dump()
        {
            StringBuilder sb = new StringBuilder();
            Dump(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Derived classes append their string representation onto the StringBuilder
        /// </summary>
        /// <param name="sb"></param>
        protected virtual void Dump(StringBuilder sb)
        {
            // Derived overrides call this first so output starts with the id, e.g. "id=3,
            // reason=busy".
            sb.Append($"id={_id}");
        }
        #endregion
    }
}
