/*
 * Reads the reply to a data request. Accepted is true only when the first child node holds
 * attribute (2, 4, 1) with byte value 0.
 */
namespace ZusiFahrpultLib.ZusiRemote
{
    internal sealed class AckNeededData
    {
        #region IDs
        private static readonly ZusiRemoteID _uidAccepted           = new(2, 4, 1);
        #endregion IDs

        #region Properties
        public bool Accepted { get; private set; }
        #endregion

        public AckNeededData(ZusiRemoteControlNode node)
        {
            if (node[0] is ZusiRemoteControlNode n)
            {
                Accepted = (n[_uidAccepted] as ZusiRemoteControlCommonAttribute)?.GetValue<byte>() == 0;
            }
        }
    }
}
