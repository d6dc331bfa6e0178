/*
 * Holds the train data set in the ZBS unit: three 16-bit figures and two strings. Each value is a
 * read-only property that notifies only on a real change. AtcZBSSettings keeps one long-lived
 * instance and feeds it through Update, using temporary instances built around a received node as
 * the source. Values missing from a source keep their earlier state.
 */
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    public class AtcZBSTrainData : ZusiRemoteObject
    {
        private ushort _bremshundertstel;
        private ushort _trainLength;
        private ushort _vmz;
        /// <summary>
        /// Both strings start as null until an update supplies them.
        /// </summary>
        private string _trainNumber;
        private string _tfNumber;

        public ushort Bremshundertstel
        {
            get => _bremshundertstel;
            private set
            {
                if (_bremshundertstel != value)
                {
                    _bremshundertstel = value;
                    RaisePropertyChanged();
                }
            }
        }

        public ushort TrainLength
        {
            get => _trainLength;
            private set
            {
                if (_trainLength != value)
                {
                    _trainLength = value;
                    RaisePropertyChanged();
                }
            }
        }

        public ushort VMZ
        {
            get => _vmz;
            private set
            {
                if (_vmz != value)
                {
                    _vmz = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// String inequality compares content, so receiving the same text again raises no notice. A
        /// change from null to empty does raise one.
        /// </summary>
        public string TrainNumber
        {
            get => _trainNumber;
            private set
            {
                if (_trainNumber != value)
                {
                    _trainNumber = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string TfNumber
        {
            get => _tfNumber;
            private set
            {
                if (_tfNumber != value)
                {
                    _tfNumber = value;
                    RaisePropertyChanged();
                }
            }
        }

        public AtcZBSTrainData()
        { }

        /// <summary>
        /// Hands the single node to the base as the only received item, so the instance can serve
        /// as an Update source.
        /// </summary>
        internal AtcZBSTrainData(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node })
        { }

        /// <summary>
        /// Any source of a different type is ignored. Items that are not attributes, and unlisted
        /// IDs, are skipped.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcZBSTrainData atcZBSTrainData)
            {
                // Items are applied in sequence, so when an ID repeats, its last value is the one
                // kept.
                foreach (IZusiRemoteControlItem item in atcZBSTrainData._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        switch (attr.ID)
                        {
                            case 1:
                                // Example: receiving 150 twice raises one notice for
                                // Bremshundertstel, not two.
                                Bremshundertstel = attr.GetValue<ushort>();
                                break;
                            case 2:
                                TrainLength = attr.GetValue<ushort>();
                                break;
                            case 3:
                                VMZ = attr.GetValue<ushort>();
                                break;
                            case 4:
                                TrainNumber = attr.GetValue<string>();
                                break;
                            case 5:
                                TfNumber = attr.GetValue<string>();
                                break;
                        }
                    }
                }
            }
        }
    }
}
