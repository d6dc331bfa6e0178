/*
 * Builds an AtcZBS from a set of nodes by picking, from each node, the child found under two fixed
 * paths, one for settings and one for running data.
 */
using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    public class AtcZBS : AtcObject
    {
        private static readonly ZusiRemoteID _uidZBSSettings = new ZusiRemoteID(new int[] { 2, 10, 101, 8 });
        private static readonly ZusiRemoteID _uidZBSRunningData = new ZusiRemoteID(new int[] { 2, 10, 101, 9 });

        public AtcZBS(string bauart, IEnumerable<ZusiRemoteControlNode> nodes) : base(bauart)
        {
            // Nodes without the path are skipped. If none match, the object is still built from an
            // empty sequence.
            _settings = new AtcZBSSettings(nodes.Where(n => n[_uidZBSSettings] != null).Select(n => n[_uidZBSSettings]));
            _runningData = new AtcZBSRunningData(nodes.Where(n => n[_uidZBSRunningData] != null).Select(n => n[_uidZBSRunningData]));
        }
    }
}
