using System;
using System.Text;

namespace IpcCommLib
{
    //This is a Command (Nack) object for carrying a string
    //and enforcing type-safe Reason
    [Serializable]
    public class NackCommand : IpcParameterizedCommand<string>
    {
        #region Properties
        /// <summary>
        /// A textual reason for this Nack.
        /// Deciphering the content of this is up to the application.
        /// It could be empty..
        /// </summary>
        public string Reason
        {
            get => Argument;
        }
        #endregion

        /// <summary>
        /// The ID is always the Nack ID, so callers supply only the reason.
        /// </summary>
        public NackCommand(string reason) : base(_IDNack, reason)
        {
        }

        protected override void Dump(StringBuilder sb)
        {
            base.Dump(sb);
            sb.Append(", reason=");
            // A null or empty reason appends nothing, giving "id=3, reason=".
            sb.Append(Reason);
        }
    }
}
