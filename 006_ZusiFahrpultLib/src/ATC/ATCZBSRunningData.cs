/*
 * Mirrors the running state of the ZBS unit as observable properties: state, two braking reasons,
 * light and indicator flags, two speeds and a drive-on flag. Update reads another
 * AtcZBSRunningData, usually one built around received items by the internal constructor. Nodes
 * and attributes share one item list but are told apart by type, so ID 3 refers to a child node
 * and every other handled ID refers to an attribute. Properties without a matching item keep their
 * previous value between updates.
 */
using System.Collections.Generic;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    public class AtcZBSRunningData : ZusiRemoteObject
    {
        private ZBSState _state;
        private ZBSReasonForcedBraking _reasonForcedBraking;
        /// <summary>
        /// Replaced by a new object on each update that carries ID 3. It keeps its last reference
        /// when ID 3 is absent.
        /// </summary>
        private AtcSystemIndex _oldSystemInfo;
        private ZBSReasonForcedBraking _internalReasonForcedBraking;
        private bool _lmU;
        /// <summary>
        /// Nullable, so null is a third state apart from true and false. A change from null to
        /// false counts as a change and raises a notice.
        /// </summary>
        private bool? _melderG;
        private bool _lmS;
        private bool? _melderA;
        /// <summary>
        /// Both speeds are compared with exact float inequality. Any tiny difference notifies, and
        /// NaN, which never equals itself, notifies on every update.
        /// </summary>
        private float _targetSpeed;
        private float _clearedSpeed;
        private bool _driveOnCommand;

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

        public ZBSReasonForcedBraking ReasonForcedBraking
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

        public AtcSystemIndex OldSystemInfo
        {
            get => _oldSystemInfo;
            private set
            {
                if (_oldSystemInfo != value)
                {
                    _oldSystemInfo = value;
                    RaisePropertyChanged();
                }
            }
        }

        public ZBSReasonForcedBraking InternalReasonForcedBraking
        {
            get => _internalReasonForcedBraking;
            private set
            {
                if (_internalReasonForcedBraking != value)
                {
                    _internalReasonForcedBraking = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool LMU
        {
            get => _lmU;
            private set
            {
                if (_lmU != value)
                {
                    _lmU = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool? MelderG
        {
            get => _melderG;
            private set
            {
                if (_melderG != value)
                {
                    _melderG = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool LMS
        {
            get => _lmS;
            private set
            {
                if (_lmS != value)
                {
                    _lmS = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool? MelderA
        {
            get => _melderA;
            private set
            {
                if (_melderA != value)
                {
                    _melderA = value;
                    RaisePropertyChanged();
                }
            }
        }

        public float TargetSpeed
        {
            get => _targetSpeed;
            private set
            {
                if (_targetSpeed != value)
                {
                    _targetSpeed = value;
                    RaisePropertyChanged();
                }
            }
        }

        public float ClearedSpeed
        {
            get => _clearedSpeed;
            private set
            {
                if (_clearedSpeed != value)
                {
                    _clearedSpeed = value;
                    RaisePropertyChanged();
                }
            }
        }

        public bool DriveOnCommand
        {
            get => _driveOnCommand;
            private set
            {
                if (_driveOnCommand != value)
                {
                    _driveOnCommand = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Creates an empty instance: zero for enums and floats, false for flags, null for the
        /// nullable indicators and OldSystemInfo.
        /// </summary>
        public AtcZBSRunningData() { }

        /// <summary>
        /// Keeps the given items as received data, to be read when this instance is passed to
        /// another instance's Update.
        /// </summary>
        internal AtcZBSRunningData(IEnumerable<IZusiRemoteControlItem> items) : base(items) { }

        /// <summary>
        /// Ignores any source of a different type. Within a matching source, items are applied in
        /// order, so a repeated ID ends with its last value.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcZBSRunningData atcZBSRunningData)
            {
                foreach (IZusiRemoteControlItem item in atcZBSRunningData._receivedData)
                {
                    if (item is ZusiRemoteControlNode node)
                    {
                        switch (node.ID)
                        {
                            // A fresh object is built on every update, so OldSystemInfo raises a
                            // change notice each time.
                            case 3:
                                OldSystemInfo = CreateFromSource<AtcSystemIndex>(node);
                                break;
                        }
                    }
                    else if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        switch (attr.ID)
                        {
                            case 1:
                                // The ushort is cast to the enum without a range check, so an
                                // unnamed number is stored as it is.
                                State = (ZBSState)attr.GetValue<ushort>();
                                break;
                            case 2:
                                ReasonForcedBraking = (ZBSReasonForcedBraking)attr.GetValue<ushort>();
                                break;
                            case 4:
                                // Uses the same enum as ReasonForcedBraking but comes from ID 4,
                                // so the two can differ at the same time.
                                InternalReasonForcedBraking = (ZBSReasonForcedBraking)attr.GetValue<ushort>();
                                break;
                            case 5:
                                LMU = attr.GetValue<bool>();
                                break;
                            case 6:
                                // Reads the value as bool?, so the source can clear the indicator
                                // to null as well as set it true or false.
                                MelderG = attr.GetValue<bool?>();
                                break;
                            case 7:
                                LMS = attr.GetValue<bool>();
                                break;
                            case 8:
                                MelderA = attr.GetValue<bool?>();
                                break;
                            case 9:
                                // Example: a value of 80.0 followed by 80.0 raises one notice; a
                                // later 79.9 raises another.
                                TargetSpeed = attr.GetValue<float>();
                                break;
                            case 10:
                                ClearedSpeed = attr.GetValue<float>();
                                break;
                            case 11:
                                DriveOnCommand = attr.GetValue<bool>();
                                break;
                        }
                    }
                }
            }
        }
    }
}
