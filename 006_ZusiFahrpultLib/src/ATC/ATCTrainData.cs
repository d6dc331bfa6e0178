/*
 * Holds one train's figures and two mode values received from Zusi. Each value is a read-only
 * property that raises a change notice only when the new value differs from the stored one. Values
 * arrive through Update, which takes another AtcTrainData, reads that source's received items and
 * copies each recognised attribute into its property. A property whose attribute is missing from
 * the source keeps its previous value, so each update is partial and adds to the earlier ones.
 */
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    public class AtcTrainData : ZusiRemoteObject
    {
        /// <summary>
        /// Backing fields. The uint ones are only ever filled from 16-bit values in Update, so they
        /// stay within 0..65535.
        /// </summary>
        private uint _brh;
        private uint _bra;
        private ATCZugart _zugart;
        private ATCIndusiModus _modus;
        private uint _zugLaenge;
        private uint _vmz;

        /// <summary>
        /// Every property follows this pattern: compare with the stored value and notify only on a
        /// real change, so repeated identical updates stay silent.
        /// </summary>
        public uint BRH
        {
            get => _brh;
            private set
            {
                if (_brh != value)
                {
                    _brh = value;
                    RaisePropertyChanged();
                }
            }
        }

        public uint BRA
        {
            get => _bra;
            private set
            {
                if (_bra != value)
                {
                    _bra = value;
                    RaisePropertyChanged();
                }
            }
        }

        public ATCZugart Zugart
        {
            get => _zugart;
            private set
            {
                if (_zugart != value)
                {
                    _zugart = value;
                    RaisePropertyChanged();
                }
            }
        }

        public ATCIndusiModus Modus
        {
            get => _modus;
            private set
            {
                if (_modus != value)
                {
                    _modus = value;
                    RaisePropertyChanged();
                }
            }
        }

        public uint ZugLaenge
        {
            get => _zugLaenge;
            private set
            {
                if (_zugLaenge != value)
                {
                    _zugLaenge = value;
                    RaisePropertyChanged();
                }
            }
        }

        public uint VMZ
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
        /// Starts with every value at zero, for numbers and enums alike, until the first Update.
        /// </summary>
        public AtcTrainData()
        { }

        /// <summary>
        /// Hands the single node to the base as the only received item, so the instance can act as
        /// the source of another instance's Update.
        /// </summary>
        internal AtcTrainData(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node })
        { }

        /// <summary>
        /// Any source that is not an AtcTrainData is ignored without error.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcTrainData atcTrainData)
            {
                // Items are applied in order, so a repeated ID ends with the later value.
                // Non-attribute items and unlisted IDs are skipped.
                foreach (IZusiRemoteControlItem item in atcTrainData._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        switch (attr.ID)
                        {
                            case 1:
                                // Example: a ushort of 1200 widens without loss to uint 1200.
                                BRH = attr.GetValue<ushort>();
                                break;
                            case 2:
                                BRA = attr.GetValue<ushort>();
                                break;
                            case 3:
                                ZugLaenge = attr.GetValue<ushort>();
                                break;
                            case 4:
                                VMZ = attr.GetValue<ushort>();
                                break;
                            case 5:
                                // The cast does not check the byte, so a number with no named
                                // member is stored unchanged.
                                Zugart = (ATCZugart)attr.GetValue<byte>();
                                break;
                            case 6:
                                Modus = (ATCIndusiModus)attr.GetValue<byte>();
                                break;
                        }
                    }
                }
            }
        }
    }
}
