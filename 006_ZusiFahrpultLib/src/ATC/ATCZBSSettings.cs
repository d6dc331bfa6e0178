/*
 * Mirrors the ZBS settings: three nullable switch positions, a state, an index, a taken flag, a
 * list of old systems and a nested train-data object. Update rebuilds the old-system list from
 * scratch on each call. It updates the nested train data in place and sets scalars only when their
 * attribute is present. Because TrainData and OldSystems are readonly and are never replaced,
 * bindings to them stay valid across updates.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    public class AtcZBSSettings : ZusiRemoteObject
    {
        /// <summary>
        /// Filled only by Update. Observers see a reset followed by one add per received old-system
        /// node.
        /// </summary>
        private readonly ObservableCollection<AtcSystemIndex> _oldSystems = [];
        /// <summary>
        /// Created once. Later data goes into this same instance, so its own change notices reach
        /// anyone bound to TrainData.
        /// </summary>
        private readonly AtcZBSTrainData _trainData = new();

        public AtcZBSTrainData TrainData => _trainData;

        /// <summary>
        /// Nullable switch positions: null is a distinct third value, and moving between null and
        /// false raises a notice.
        /// </summary>
        private bool? _stoerschalter;

        public bool? Stoerschalter
        {
            get => _stoerschalter;
            private set
            {
                if (_stoerschalter != value)
                {
                    _stoerschalter = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool? _hauptschalter;

        public bool? Hauptschalter
        {
            get => _hauptschalter;
            private set
            {
                if (_hauptschalter != value)
                {
                    _hauptschalter = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool? _luftabsperrhahn;

        public bool? Luftabsperrhahn
        {
            get => _luftabsperrhahn;
            private set
            {
                if (_luftabsperrhahn != value)
                {
                    _luftabsperrhahn = value;
                    RaisePropertyChanged();
                }
            }
        }

        private ZBSState _state;

        public ZBSState State
        {
            get => _state;
            private set
            {
                if (_state != value)
                {
                    _state = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Taken from attribute 7 as a plain number. The code does not check it against the length
        /// of OldSystems.
        /// </summary>
        private ushort _indexOldSystem;

        public ushort IndexOldSystem
        {
            get => _indexOldSystem;
            private set
            {
                if (_indexOldSystem != value)
                {
                    _indexOldSystem = value;
                    RaisePropertyChanged();
                }
            }
        }

        private bool _taken;

        public bool Taken
        {
            get => _taken;
            private set
            {
                if (_taken != value)
                {
                    _taken = value;
                    RaisePropertyChanged();
                }
            }
        }

        public ObservableCollection<AtcSystemIndex> OldSystems => _oldSystems;

        public AtcZBSSettings() { }

        internal AtcZBSSettings(IEnumerable<IZusiRemoteControlItem> items) : base(items) { }

        /// <summary>
        /// Sources of a different type leave everything unchanged, including the list, because the
        /// clear happens only inside the type check.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcZBSSettings atcZBSSettings)
            {
                // Cleared before the loop, so a source with no ID 1 nodes leaves the list empty
                // and every node 1 is added again in received order.
                _oldSystems.Clear();
                foreach (IZusiRemoteControlItem item in atcZBSSettings._receivedData)
                {
                    if (item is ZusiRemoteControlNode node)
                    {
                        switch (node.ID)
                        {
                            case 1:
                                _oldSystems.Add(CreateFromSource<AtcSystemIndex>(node));
                                break;
                            case 2:
                                // Wraps node 2 in a temporary train-data object and copies its
                                // values into the existing instance rather than replacing it.
                                _trainData.Update(new AtcZBSTrainData(node));
                                break;
                        }
                    }
                    else if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        switch (attr.ID)
                        {
                            case 3:
                                Stoerschalter = attr.GetValue<bool?>();
                                break;
                            case 4:
                                Hauptschalter = attr.GetValue<bool?>();
                                break;
                            case 5:
                                Luftabsperrhahn = attr.GetValue<bool?>();
                                break;
                            case 6:
                                // The ushort is cast to ZBSState unchecked, so an unnamed number
                                // is kept as it is.
                                State = (ZBSState)attr.GetValue<ushort>();
                                break;
                            case 7:
                                IndexOldSystem = attr.GetValue<ushort>();
                                break;
                            case 8:
                                Taken = attr.GetValue<bool>();
                                break;
                        }
                    }
                }
            }
        }
    }
}
