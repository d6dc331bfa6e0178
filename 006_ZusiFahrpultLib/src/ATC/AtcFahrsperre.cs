using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// Data object containing settings and running data for the "Fahrsperre" in ATC installations.
    /// </summary>
    public class AtcFahrsperre : AtcObject
    {
        #region UIDs
        /// <summary>
        /// The settings and running-data UIDs share the same path and differ only in their last
        /// element.
        /// </summary>
        private static readonly ZusiRemoteID _uidFahrsperreSettings = new ZusiRemoteID(2, 10, 101, 10);

        private static readonly ZusiRemoteID _uidFahrsperreRunningData = new ZusiRemoteID(2, 10, 101, 11);
        #endregion UIDs

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public AtcFahrsperre() : base(new AtcFahrsperreSettings(), new AtcFahrsperreRunningData())
        {
        }

        /// <summary>
        /// Constructor with initial data.
        /// </summary>
        /// <param name="bauart">Bauart string of the ATC installation.</param>
        /// <param name="nodes">Collection of the <see cref="ZusiRemoteControlNode"/>s containing initial data. This method will use the UID directly, so for the highest benefit from this method,
        /// use an initial APP7 command with the individual nodes instead of the full tree.</param>
        internal AtcFahrsperre(string bauart, IEnumerable<ZusiRemoteControlNode> nodes) : base(bauart)
        {
            // Only nodes that contain the settings UID are passed on, so other nodes are skipped.
            // If none match, the settings receive an empty sequence. The indexer is evaluated
            // twice per node.
            _settings = new AtcFahrsperreSettings(nodes.Where((n) => n[_uidFahrsperreSettings] != null).Select((n) => n[_uidFahrsperreSettings]));
            _runningData = new AtcFahrsperreRunningData(nodes.Where((n) => n[_uidFahrsperreRunningData] != null).Select((n) => n[_uidFahrsperreRunningData]));
        }
    }
}
