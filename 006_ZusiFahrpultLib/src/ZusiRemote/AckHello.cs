/*
 * Reads the reply to a hello handshake from the first child node: the Zusi version, connection
 * info, an acceptance flag, a timetable date and the protocol version. If the first child is not a
 * node, every property keeps its default.
 */
namespace ZusiFahrpultLib.ZusiRemote
{
    internal sealed class AckHello
    {
        #region IDs
        private static readonly ZusiRemoteID _uidVersion            = new (1, 2, 1);
        private static readonly ZusiRemoteID _uidConnectionInfo     = new (1, 2, 2);
        private static readonly ZusiRemoteID _uidAccepted           = new (1, 2, 3);
        private static readonly ZusiRemoteID _uidTimeTableDate      = new (1, 2, 4);
        private static readonly ZusiRemoteID _uidProtocolVersion    = new (1, 2, 5);
        #endregion

        #region Properties
        public string?  ZusiVersion         { get; private set; }
        public string?  ConnectionInfo      { get; private set; }
        public bool     Accepted            { get; private set; }
        public DateTime? TimeTableDate      { get; private set; }
        public string?  ProtocolVersion     { get; private set; }
        #endregion

        public AckHello(ZusiRemoteControlNode node)
        {
            if (node[0] is ZusiRemoteControlNode n)
            {
                // Leading whitespace is removed from the version text.
                ZusiVersion      = (n[_uidVersion]         as ZusiRemoteControlCommonAttribute)?.GetValue<string>()?.TrimStart();
                ConnectionInfo   = (n[_uidConnectionInfo]  as ZusiRemoteControlCommonAttribute)?.GetValue<string>();
                // Only a present attribute with byte value 0 counts as accepted. A missing
                // attribute gives null, which is not 0, so Accepted is false.
                Accepted         = (n[_uidAccepted]        as ZusiRemoteControlCommonAttribute)?.GetValue<byte>() == 0;
                double? oa       = (n[_uidTimeTableDate]   as ZusiRemoteControlCommonAttribute)?.GetValue<double>();
                ProtocolVersion  = (n[_uidProtocolVersion] as ZusiRemoteControlCommonAttribute)?.GetValue<string>();

                // The double is read as an OLE Automation date. A missing value or one of 0 or
                // less leaves TimeTableDate null.
                if (oa != null && oa > 0)
                {
                    TimeTableDate = DateTime.FromOADate(oa.Value);
                }
            }
        }
    }
}
