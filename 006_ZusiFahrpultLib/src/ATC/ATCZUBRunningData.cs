/*
 * Mirrors the running state of the ZUB unit: six light flags, three nullable indicators, a
 * forced-braking reason and an internal forced-braking flag. Update reads another
 * AtcZUBRunningData, built around received items by the internal constructor, and copies each
 * recognised attribute into its property. Only attributes are read here; nested nodes in the
 * source are skipped. Properties with no matching attribute keep their previous value, so updates
 * add to earlier state.
 */
using System.Collections.Generic;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    public class AtcZUBRunningData : ZusiRemoteObject
    {
        /// <summary>
        /// Plain bools: these start false and can only be true or false.
        /// </summary>
        private bool _lmGNT;
        private bool _lmGNT_U;
        private bool _lmGNT_G;
        private bool _lmGNT_S;
        private bool _lmGNT_Gst;
        private bool _lmGNT_GstStoer;
        /// <summary>
        /// Nullable indicators: null counts as a separate state, so a change between null and false
        /// raises a notice.
        /// </summary>
        private bool? _melderGNT_U;
        private bool? _melderGNT_G;
        private bool? _melderGNT_S;
        /// <summary>
        /// Uses the ReasonForcedBraking enum, not the ZBS-specific one, and comes from a ushort
        /// cast.
        /// </summary>
        private ReasonForcedBraking _reasonForcedBraking;
        /// <summary>
        /// A yes/no flag taken from attribute 11, independent of the enum reason above.
        /// </summary>
        private bool _internalForcedBraking;

        public bool LMGNT
        {
            get => _lmGNT;
            private set
            {
                if (_lmGNT != value)
                {
                    _lmGNT = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool LMGNT_U
        {
            get => _lmGNT_U;
            private set
            {
                if (_lmGNT_U != value)
                {
                    _lmGNT_U = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool LMGNT_G
        {
            get => _lmGNT_G;
            private set
            {
                if (_lmGNT_G != value)
                {
                    _lmGNT_G = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool LMGNT_S
        {
            get => _lmGNT_S;
            private set
            {
                if (_lmGNT_S != value)
                {
                    _lmGNT_S = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool LMGNT_Gst
        {
            get => _lmGNT_Gst;
            private set
            {
                if (_lmGNT_Gst != value)
                {
                    _lmGNT_Gst = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool LMGNT_GstStoer
        {
            get => _lmGNT_GstStoer;
            private set
            {
                if (_lmGNT_GstStoer != value)
                {
                    _lmGNT_GstStoer = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool? MelderGNT_U
        {
            get => _melderGNT_U;
            private set
            {
                if (_melderGNT_U != value)
                {
                    _melderGNT_U = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool? MelderGNT_G
        {
            get => _melderGNT_G;
            private set
            {
                if (_melderGNT_G != value)
                {
                    _melderGNT_G = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool? MelderGNT_S
        {
            get => _melderGNT_S;
            private set
            {
                if (_melderGNT_S != value)
                {
                    _melderGNT_S = value;
                    RaisePropertyChanged();
                }
            }
        }

        public ReasonForcedBraking ReasonForcedBraking
        {
            get => _reasonForcedBraking;
            private set
            {
                if (_reasonForcedBraking != value)
                {
                    _reasonForcedBraking = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool InternalForcedBraking
        {
            get => _internalForcedBraking;
            private set
            {
                if (_internalForcedBraking != value)
                {
                    _internalForcedBraking = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Creates an empty instance with every flag false, the indicators null and the reason at
        /// zero.
        /// </summary>
        public AtcZUBRunningData() { }

        /// <summary>
        /// Keeps the given items for reading when this instance is the source of another instance's
        /// Update.
        /// </summary>
        internal AtcZUBRunningData(IEnumerable<IZusiRemoteControlItem> items) : base(items) { }

        /// <summary>
        /// Does nothing for a source of a different type. For a matching source, a repeated ID ends
        /// with its last value.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcZUBRunningData atcZUBRunningData)
            {
                foreach (IZusiRemoteControlItem item in atcZUBRunningData._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        switch (attr.ID)
                        {
                            case 1:
                                LMGNT = attr.GetValue<bool>();
                                break;
                            case 2:
                                LMGNT_U = attr.GetValue<bool>();
                                break;
                            case 3:
                                LMGNT_G = attr.GetValue<bool>();
                                break;
                            case 4:
                                LMGNT_S = attr.GetValue<bool>();
                                break;
                            case 5:
                                LMGNT_Gst = attr.GetValue<bool>();
                                break;
                            case 6:
                                LMGNT_GstStoer = attr.GetValue<bool>();
                                break;
                            case 7:
                                // Read as bool?, so the source can return the indicator to null as
                                // well as set it true or false.
                                MelderGNT_U = attr.GetValue<bool?>();
                                break;
                            case 8:
                                MelderGNT_G = attr.GetValue<bool?>();
                                break;
                            case 9:
                                MelderGNT_S = attr.GetValue<bool?>();
                                break;
                            case 10:
                                // The ushort is cast without a check, so a number with no named
                                // member is stored as it is.
                                ReasonForcedBraking = (ReasonForcedBraking)attr.GetValue<ushort>();
                                break;
                            case 11:
                                InternalForcedBraking = attr.GetValue<bool>();
                                break;
                        }
                    }
                }
            }
        }
    }
}
