using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// A function check request of the status of LZB
    /// </summary>
    public class AtcLZBFunctionCheck : ZusiRemoteObject
    {
        /// <summary>
        /// Each flag stays false until a node with its ID is received.
        /// </summary>
        private bool _allFlashing;
        private bool _displaySomething;
        private bool _bOnUOff;
        private bool _forcedBraking;
        private bool _ackExpected;
        /// <summary>
        /// If all indicators are expected to flash
        /// </summary>
        public bool AllFlashing { get => _allFlashing; private set { if (_allFlashing != value) { _allFlashing = value; RaisePropertyChanged(); } } }
        /// <summary>
        /// If all indicators are expected to display something
        /// </summary>
        public bool DisplaySomething { get => _displaySomething; private set { if (_displaySomething != value) { _displaySomething = value; RaisePropertyChanged(); } } }
        /// <summary>
        /// If the B on/off-distinction is expected to be True
        /// </summary>
        public bool BOnUOff { get => _bOnUOff; private set { if (_bOnUOff != value) { _bOnUOff = value; RaisePropertyChanged(); } } }
        /// <summary>
        /// If a respective LZB braking would be enforced.
        /// </summary>
        public bool ForcedBraking { get => _forcedBraking; private set { if (_forcedBraking != value) { _forcedBraking = value; RaisePropertyChanged(); } } }
        /// <summary>
        /// If an acknowledgement by pressing the respective button is expected. Does not apply for "Stoerung"
        /// </summary>
        public bool AckExpected { get => _ackExpected; private set { if (_ackExpected != value) { _ackExpected = value; RaisePropertyChanged(); } } }

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public AtcLZBFunctionCheck() { }

        /// <summary>
        /// Initializes a new instance from already received raw data.
        /// </summary>
        /// <param name="node">The raw data.</param>
        internal AtcLZBFunctionCheck(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node }) { }

        /// <summary>
        /// Copies all properties from another object into this object
        /// </summary>
        /// <param name="source"></param>
        public override void Update(IUpdateable source)
        {
            // A source of another type leaves all flags unchanged.
            var other = source as AtcLZBFunctionCheck;
            if (other is not null)
            {
                foreach (var rawItem in other._receivedData)
                {
                    // Here the presence of a node is the value itself: the node's content is never
                    // read, only its ID.
                    if (rawItem is ZusiRemoteControlNode item)
                    {
                        // Flags are only ever set to true in this method, never reset. A check
                        // that no longer contains an ID leaves the flag true, so a fresh instance
                        // is needed to clear it.
                        switch (item.ID)
                        {
                            // IDs 1 to 5 map in order to AllFlashing, DisplaySomething, BOnUOff,
                            // ForcedBraking and AckExpected; other IDs are ignored.
                            case 1: AllFlashing = true; break;
                            case 2: DisplaySomething = true; break;
                            case 3: BOnUOff = true; break;
                            case 4: ForcedBraking = true; break;
                            case 5: AckExpected = true; break;
                        }
                    }
                }
            }
        }
    }
}
