/*
 * Splits the received nodes between ETCS settings and running data by looking each one up under
 * two fixed ID paths.
 */
using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// Holds ETCS settings and running data drawn from several received nodes.
    /// </summary>
    public class AtcETCS : AtcObject
    {
        private static readonly ZusiRemoteID _uidETCSSettings = new ZusiRemoteID(2, 10, 101, 4);
        private static readonly ZusiRemoteID _uidETCSRunningData = new ZusiRemoteID(2, 10, 101, 5);

        public AtcETCS(string bauart, IEnumerable<ZusiRemoteControlNode> nodes) : base(bauart)
        {
            // Each node is looked up twice, and nodes without an item under the ID are skipped,
            // which can leave none.
            _settings = new AtcETCSSettings(nodes.Where(n => n[_uidETCSSettings] != null).Select(n => n[_uidETCSSettings]));
            _runningData = new AtcETCSRunningData(nodes.Where(n => n[_uidETCSRunningData] != null).Select(n => n[_uidETCSRunningData]));
        }
    }
}
