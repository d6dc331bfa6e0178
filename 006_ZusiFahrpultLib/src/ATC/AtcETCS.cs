/*
 * Keeps ETCS state reported by a Zusi remote connection in objects that can be bound and observed.
 * One part is running data: speeds, distances, mode and level, with nested announcement, radio,
 * system and preview-point objects. The other part is settings: switch states, nested train data
 * and a list of systems. Every class follows one pattern: an instance built from received items is
 * the source, and a long-lived instance copies values from it in Update, matching each item by its
 * numeric ID. Properties change only through these Update calls, and each setter calls
 * RaisePropertyChanged only when the new value differs. Nested objects are refreshed in place,
 * while the two lists are emptied and refilled on every update.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// Level announcement: attribute ID 1 carries the announced level as a 16-bit number, and ID 2
    /// carries the acknowledgement state as a byte.
    /// </summary>
    public class AtcETCSLevelAnnouncement : ZusiRemoteObject
    {
        private ETCSLevel _level;

        public ETCSLevel Level
        {
            get { return _level; }
            // Only Update writes this setter. An equal value raises no notification, so repeated
            // data with the same level stays silent.
            private set
            {
                if (_level != value)
                {
                    _level = value;
                    RaisePropertyChanged("Level");
                }
            }
        }

        private ETCSAcknowledgeState _ack;
        public ETCSAcknowledgeState Acknowledge
        {
            get { return _ack; }
            private set
            {
                if (_ack != value)
                {
                    _ack = value;
                    RaisePropertyChanged("Acknowledge");
                }
            }
        }


        /// <summary>
        /// The long-lived target that Update fills. Both properties keep their enum default values
        /// until a source supplies IDs 1 or 2.
        /// </summary>
        public AtcETCSLevelAnnouncement() : base() { }
        /// <summary>
        /// Wraps one received node as a single-item collection for the base. An instance built this
        /// way is what a long-lived announcement receives as the source of Update.
        /// </summary>
        internal AtcETCSLevelAnnouncement(ZusiRemoteControlNode node) : base([node]) { }

        /// <summary>
        /// Copies values only from a source of the same type; a source of any other type is ignored
        /// without error. Attributes are applied in received order, so if an ID repeats, the last
        /// one wins. Other item kinds and unknown IDs are skipped. A property whose ID is absent
        /// keeps its previous value.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSLevelAnnouncement data)
            {
                foreach (var item in data._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute value)
                    {
                        switch (value.ID)
                        {
                            // The enum cast does no range check, so a number outside the defined
                            // levels is still stored and reported as it is.
                            case 1: this.Level = (ETCSLevel)value.GetValue<ushort>(); break;
                            case 2: this.Acknowledge = (ETCSAcknowledgeState)value.GetValue<byte>(); break;
                            default: break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same layout as the level announcement: attribute ID 1 is read as an ETCSLevel from a 16-bit
    /// number, and ID 2 is read as the acknowledgement state from a byte.
    /// </summary>
    public class AtcETCSModeAnnouncement : ZusiRemoteObject
    {
        private ETCSLevel _level;

        public ETCSLevel Level
        {
            get { return _level; }
            private set
            {
                if (_level != value)
                {
                    _level = value;
                    RaisePropertyChanged("Level");
                }
            }
        }

        private ETCSAcknowledgeState _ack;
        public ETCSAcknowledgeState Acknowledge
        {
            get { return _ack; }
            private set
            {
                if (_ack != value)
                {
                    _ack = value;
                    RaisePropertyChanged("Acknowledge");
                }
            }
        }


        public AtcETCSModeAnnouncement() : base() { }
        internal AtcETCSModeAnnouncement(ZusiRemoteControlNode node) : base([node]) { }

        /// <summary>
        /// Works like the level announcement's Update. Only attributes of a same-type source count,
        /// later duplicates overwrite earlier ones, and missing IDs leave the current values
        /// unchanged.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSModeAnnouncement data)
            {
                foreach (var item in data._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute value)
                    {
                        switch (value.ID)
                        {
                            // The cast keeps any 16-bit number, even one with no matching enum
                            // member.
                            case 1: this.Level = (ETCSLevel)value.GetValue<ushort>(); break;
                            case 2: this.Acknowledge = (ETCSAcknowledgeState)value.GetValue<byte>(); break;
                            default: break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One entry of the running data's preview list. Attribute ID 1 is the kind and ID 5 the
    /// parameter, both read as 16-bit numbers and cast to their enums. IDs 2, 3 and 4 are speed,
    /// distance and height, read as floats.
    /// </summary>
    public class AtcETCSPreviewPoint : ZusiRemoteObject
    {
        private ETCSPreviewPointKind _kind;

        public ETCSPreviewPointKind Kind
        {
            get { return _kind; }
            private set
            {
                if (_kind != value)
                {
                    _kind = value;
                    RaisePropertyChanged("Kind");
                }
            }
        }

        private float _speed;

        /// <summary>
        /// Floats are compared exactly, so any change, even in the last bit, raises a notification.
        /// </summary>
        public float Speed
        {
            get { return _speed; }
            private set
            {
                if (_speed != value)
                {
                    _speed = value;
                    RaisePropertyChanged("Speed");
                }
            }
        }

        private float _distance;

        public float Distance
        {
            get { return _distance; }
            private set
            {
                if (_distance != value)
                {
                    _distance = value;
                    RaisePropertyChanged("Distance");
                }
            }
        }

        private float _height;

        public float Height
        {
            get { return _height; }
            private set
            {
                if (_height != value)
                {
                    _height = value;
                    RaisePropertyChanged("Height");
                }
            }
        }

        private ETCSPreviewPointParameter _parameter;
        public ETCSPreviewPointParameter Parameter
        {
            get { return _parameter; }
            private set
            {
                if (_parameter != value)
                {
                    _parameter = value;
                    RaisePropertyChanged("Parameter");
                }
            }
        }


        public AtcETCSPreviewPoint() : base() { }
        internal AtcETCSPreviewPoint(ZusiRemoteControlNode node) : base([node]) { }

        /// <summary>
        /// Within this file, preview points are created from nodes rather than updated. Update
        /// still copies IDs 1 to 5 from a same-type source, and any absent ID keeps its old value.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSPreviewPoint data)
            {
                foreach (var item in data._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute value)
                    {
                        switch (value.ID)
                        {
                            case 1: this.Kind = (ETCSPreviewPointKind)value.GetValue<ushort>(); break;
                            case 2: this.Speed = value.GetValue<float>(); break;
                            case 3: this.Distance = value.GetValue<float>(); break;
                            case 4: this.Height = value.GetValue<float>(); break;
                            case 5: this.Parameter = (ETCSPreviewPointParameter)value.GetValue<ushort>(); break;
                            default: break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Radio connection state, read as a byte from attribute ID 1.
    /// </summary>
    public class AtcETCSRadio:ZusiRemoteObject
    {

        private ETCSRadioState _state;
        public ETCSRadioState State
        {
            get { return _state; }
            private set
            {
                if (_state != value)
                {
                    _state = value;
                    RaisePropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// The public long-lived target. State holds the enum's default value until an update sets
        /// it.
        /// </summary>
        public AtcETCSRadio() { }

        /// <summary>
        /// Wraps one node like the other node constructors, so the instance can serve as an Update
        /// source.
        /// </summary>
        public AtcETCSRadio(ZusiRemoteControlNode node) : base([node]) { }

        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSRadio data)
            {
                foreach (var item in data._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute value)
                    {
                        switch (value.ID)
                        {
                            // The byte is cast to the state enum without a range check, so an
                            // unknown number is kept as it is.
                            case 1: this.State = (ETCSRadioState)value.GetValue<byte>(); break;
                            default: break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Remote item for displaying an ETCS running data schema
    /// </summary>
    public class AtcETCSRunningData : ZusiRemoteObject
    {
        #region Properties
        /// <summary>
        /// The field is readonly, so the collection instance lasts as long as the object and views
        /// bound to PreviewPoints never need to rebind. Only its content is rebuilt on each update.
        /// </summary>
        private readonly ObservableCollection<AtcETCSPreviewPoint> _previewPoints = new ObservableCollection<AtcETCSPreviewPoint>();
        /// <summary>
        /// ObservableCollection of ETCSPreviewPoints
        /// </summary>
        public ObservableCollection<AtcETCSPreviewPoint> PreviewPoints => _previewPoints;

        private ETCSLevel _level;

        public ETCSLevel Level
        {
            get { return _level; }
            private set
            {
                if (_level != value)
                {
                    _level = value;
                    RaisePropertyChanged("Level");
                }
            }
        }
        private ETCSMode _mode;

        public ETCSMode Mode
        {
            get { return _mode; }
            private set
            {
                if (_mode != value)
                {
                    _mode = value;
                    RaisePropertyChanged("Mode");
                }
            }
        }
        private ETCSReasonForcedBraking _reasonForcedBraking;

        /// <summary>
        /// The forced-braking reason arrives as a 16-bit code in attribute ID 3 and as text in ID
        /// 4. The two are stored independently, so an update may change one and leave the other as
        /// before.
        /// </summary>
        public ETCSReasonForcedBraking ReasonForcedBraking
        {
            get { return _reasonForcedBraking; }
            private set
            {
                if (_reasonForcedBraking != value)
                {
                    _reasonForcedBraking = value;
                    RaisePropertyChanged(nameof(ReasonForcedBraking));
                }
            }
        }

        /// <summary>
        /// Stays null until attribute ID 4 arrives. Strings are compared by value, so an identical
        /// text raises no notification.
        /// </summary>
        private string _reasonForcedBrakingString;

        public string ReasonForcedBrakingString
        {
            get { return _reasonForcedBrakingString; }
            private set
            {
                if (_reasonForcedBrakingString != value)
                {
                    _reasonForcedBrakingString = value;
                    RaisePropertyChanged("ReasonForcedBrakingString");
                }
            }
        }
        /// <summary>
        /// Created up front and refreshed in place from node 5, so the reference STMInfo hands out
        /// stays the same across updates.
        /// </summary>
        private AtcSystemIndex _stmInfo = new AtcSystemIndex();

        /// <summary>
        /// ATC system info object with several values
        /// </summary>
        public AtcSystemIndex STMInfo
        {
            get { return _stmInfo; }
            private set
            {
                if (_stmInfo != value)
                {
                    _stmInfo = value;
                    RaisePropertyChanged("STMInfo");
                }
            }
        }
        /// <summary>
        /// Refreshed in place from node 6. Its private setter is never needed for updates, so bound
        /// references stay valid.
        /// </summary>
        private AtcETCSLevelAnnouncement _levelAnnouncement = new AtcETCSLevelAnnouncement();

        public AtcETCSLevelAnnouncement LevelAnnouncement
        {
            get { return _levelAnnouncement; }
            private set
            {
                if (_levelAnnouncement != value)
                {
                    _levelAnnouncement = value;
                    RaisePropertyChanged("LevelAnnouncement");
                }
            }
        }

        /// <summary>
        /// Refreshed in place from node 7, the same way as the level announcement.
        /// </summary>
        private AtcETCSModeAnnouncement _modeAnnouncement = new AtcETCSModeAnnouncement();

        public AtcETCSModeAnnouncement ModeAnnouncement
        {
            get { return _modeAnnouncement; }
            private set
            {
                if (_modeAnnouncement != value)
                {
                    _modeAnnouncement = value;
                    RaisePropertyChanged("ModeAnnouncement");
                }
            }
        }

        /// <summary>
        /// Refreshed in place from node 8. Its State changes through its own Update, not by
        /// swapping this object.
        /// </summary>
        private AtcETCSRadio _radioState = new AtcETCSRadio();

        public AtcETCSRadio RadioState
        {
            get { return _radioState; }
            private set
            {
                if (_radioState != value)
                {
                    _radioState = value;
                    RaisePropertyChanged("RadioState");
                }
            }
        }

        /// <summary>
        /// Read as a float from attribute ID 9 and compared exactly before notifying.
        /// </summary>
        private float _targetSpeed;

        public float TargetSpeed
        {
            get { return _targetSpeed; }
            private set
            {
                if (_targetSpeed != value)
                {
                    _targetSpeed = value;
                    RaisePropertyChanged("TargetSpeed");
                }
            }
        }

        private float _distance;
        /// <summary>
        /// Written by attribute ID 10 and also by ID 35. When one update carries both, the one
        /// received later decides the value.
        /// </summary>
        public float Distance
        {
            get { return _distance; }
            private set
            {
                if (_distance != value)
                {
                    _distance = value;
                    RaisePropertyChanged("Distance");
                }
            }
        }

        /// <summary>
        /// Read as a float from attribute ID 11, separately from Distance.
        /// </summary>
        private float _distanceBreakpoint;

        public float DistanceBreakpoint
        {
            get { return _distanceBreakpoint; }
            private set
            {
                if (_distanceBreakpoint != value)
                {
                    _distanceBreakpoint = value;
                    RaisePropertyChanged(nameof(DistanceBreakpoint));
                }
            }
        }
        private float _offSpeed;

        public float OffSpeed
        {
            get { return _offSpeed; }
            private set
            {
                if (_offSpeed != value)
                {
                    _offSpeed = value;
                    RaisePropertyChanged("OffSpeed");
                }
            }
        }
        private float _desiredSpeed;

        public float DesiredSpeed
        {
            get { return _desiredSpeed; }
            private set
            {
                if (_desiredSpeed != value)
                {
                    _desiredSpeed = value;
                    RaisePropertyChanged("DesiredSpeed");
                }
            }
        }

        private float _warningSpeed;

        public float WarningSpeed
        {
            get { return _warningSpeed; }
            private set
            {
                if (_warningSpeed != value)
                {
                    _warningSpeed = value;
                    RaisePropertyChanged("WarningSpeed");
                }
            }
        }
        private float _brakingSpeed;

        public float BrakingSpeed
        {
            get { return _brakingSpeed; }
            private set
            {
                if (_brakingSpeed != value)
                {
                    _brakingSpeed = value;
                    RaisePropertyChanged(nameof(BrakingSpeed));
                }
            }
        }

        private float _forcedBrakingSpeed;

        public float ForcedBrakingSpeed
        {
            get { return _forcedBrakingSpeed; }
            private set
            {
                if (_forcedBrakingSpeed != value)
                {
                    _forcedBrakingSpeed = value;
                    RaisePropertyChanged(nameof(ForcedBrakingSpeed));
                }
            }
        }

        /// <summary>
        /// Read as a plain bool from attribute ID 17, so it starts as false rather than unset.
        /// </summary>
        private bool _brakingSpeedSupervision;

        public bool BrakingSpeedSupervision
        {
            get { return _brakingSpeedSupervision; }
            private set
            {
                if (_brakingSpeedSupervision != value)
                {
                    _brakingSpeedSupervision = value;
                    RaisePropertyChanged(nameof(BrakingSpeedSupervision));
                }
            }
        }
        private TAFState _tafState;

        /// <summary>
        /// The TAF state arrives as a byte in attribute ID 19 and is cast to the enum without a
        /// check.
        /// </summary>
        public TAFState TAFState
        {
            get { return _tafState; }
            private set {
                if (_tafState != value)
                {
                    _tafState = value;
                    RaisePropertyChanged("TAFState");
                }
            }
        }

        private bool _override;

        public bool Override
        {
            get { return _override; }
            private set {
                if (_override != value)
                {
                    _override = value;
                    RaisePropertyChanged("Override");
                }
            }
        }
        /// <summary>
        /// Read as a byte from attribute ID 21. An unknown code is stored as it is.
        /// </summary>
        private ETCSEmergencyCall _emergencyCall;

        public ETCSEmergencyCall EmergencyCall
        {
            get { return _emergencyCall; }
            private set {
                if (_emergencyCall != value)
                {
                    _emergencyCall = value;
                    RaisePropertyChanged("EmergencyCall");
                }
            }
        }

        /// <summary>
        /// Uses the same enum as ReasonForcedBraking but comes from its own attribute, ID 22, so
        /// the two can differ.
        /// </summary>
        private ETCSReasonForcedBraking _internalForcedBraking;

        public ETCSReasonForcedBraking InternalForcedBraking
        {
            get { return _internalForcedBraking; }
            private set {
                if (_internalForcedBraking != value)
                {
                    _internalForcedBraking = value;
                    RaisePropertyChanged("InternalForcedBraking");
                }
            }
        }
        /// <summary>
        /// Refreshed in place from node 23.
        /// </summary>
        private AtcETCSELOrder _elOrder = new AtcETCSELOrder();

        public AtcETCSELOrder ELOrder
        {
            get { return _elOrder; }
            private set
            {
                if (_elOrder != value)
                {
                    _elOrder = value;
                    RaisePropertyChanged("ELOrder");
                }
            }
        }

        /// <summary>
        /// Refreshed in place from node 24.
        /// </summary>
        private AtcETCSFunctionCheck _functionCheck = new AtcETCSFunctionCheck();

        public AtcETCSFunctionCheck FunctionCheck
        {
            get { return _functionCheck; }
            private set
            {
                if (_functionCheck != value)
                {
                    _functionCheck = value;
                    RaisePropertyChanged("FunctionCheck");
                }
            }
        }


        #endregion



        /// <summary>
        /// The long-lived target. Scalar values start at their defaults, and the nested objects and
        /// the preview list exist from construction, so bindings can attach before the first update
        /// arrives.
        /// </summary>
        public AtcETCSRunningData() : base()
        {

        }

        /// <summary>
        /// Takes the received item sequence as it is. An instance built this way is passed as the
        /// source of Update on the long-lived object.
        /// </summary>
        internal AtcETCSRunningData(IEnumerable<IZusiRemoteControlItem> items) : base(items) { }

        /// <summary>
        /// Walks the source's items once. Nodes are sent by ID to a nested object or to the preview
        /// list, and attributes are sent by ID to scalar properties. Other item kinds and unknown
        /// IDs are skipped, and a scalar property whose ID is absent keeps its previous value. A
        /// source of a different type changes nothing, not even the preview list.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSRunningData data)
            {
                // The list is emptied before the walk. Afterwards it holds exactly the points
                // carried by this source's ID-18 nodes, in received order, and an update with no
                // such node leaves it empty. Views receive a reset notification, then one add
                // notification per point.
                this._previewPoints.Clear();
                foreach (var item in data._receivedData)
                {
                    if (item is ZusiRemoteControlNode node)
                    {
                        switch (node.ID)
                        {
                            // Each nested object gets a throwaway wrapper around its node as the
                            // source. Its own Update then copies the values, and the long-lived
                            // instance is kept.
                            case 5: this._stmInfo.Update(new AtcSystemIndex(node)); break;
                            case 6: this._levelAnnouncement.Update(new AtcETCSLevelAnnouncement(node)); break;
                            case 7: this._modeAnnouncement.Update(new AtcETCSModeAnnouncement(node)); break;
                            case 8: this._radioState.Update(new AtcETCSRadio(node)); break;
                            // Each ID-18 node becomes a new preview point object. Earlier point
                            // objects are not reused, so references to them stop reflecting the
                            // list.
                            case 18: this._previewPoints.Add(CreateFromSource<AtcETCSPreviewPoint>(node)); break;
                            case 23: this._elOrder.Update(new AtcETCSELOrder(node)); break;
                            case 24: this._functionCheck.Update(new AtcETCSFunctionCheck(node)); break;
                            default: break;
                        }
                    }
                    else if (item is ZusiRemoteControlCommonAttribute value)
                    {
                        switch (value.ID)
                        {
                            // The level arrives as a 16-bit number. A number outside the enum is
                            // kept, because the cast does not check it.
                            case 1: this.Level = (ETCSLevel)value.GetValue<ushort>(); break;
                            case 2: this.Mode = (ETCSMode)value.GetValue<ushort>(); break;
                            case 3: this.ReasonForcedBraking = (ETCSReasonForcedBraking)value.GetValue<ushort>(); break;
                            // Stores whatever string the attribute yields, and notifies only if it
                            // differs from the current text.
                            case 4: this.ReasonForcedBrakingString = value.GetValue<string>(); break;
                            case 9: this.TargetSpeed = value.GetValue<float>(); break;
                            case 10: this.Distance = value.GetValue<float>(); break;
                            case 11: this.DistanceBreakpoint = value.GetValue<float>(); break;
                            case 12: this.OffSpeed = value.GetValue<float>(); break;
                            case 13: this.DesiredSpeed = value.GetValue<float>(); break;
                            case 14: this.WarningSpeed = value.GetValue<float>(); break;
                            case 15: this.BrakingSpeed = value.GetValue<float>(); break;
                            case 16: this.ForcedBrakingSpeed = value.GetValue<float>(); break;
                            // Attribute IDs 17 and 20 are read as plain bools.
                            case 17: this.BrakingSpeedSupervision = value.GetValue<bool>(); break;
                            case 19: this.TAFState = (TAFState)value.GetValue<byte>(); break;
                            case 20: this.Override = value.GetValue<bool>(); break;
                            case 21: this.EmergencyCall = (ETCSEmergencyCall)value.GetValue<byte>(); break;
                            case 22: this.InternalForcedBraking = (ETCSReasonForcedBraking)value.GetValue<ushort>(); break;
                            // Writes the same Distance as ID 10. For example, if ID 10 carries
                            // 1200 and a later ID 35 carries 1150, Distance ends at 1150 after two
                            // notifications, provided the old value was neither.
                            case 35: this.Distance = value.GetValue<float>(); break;
                            default: break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Settings side of ETCS: switch states, level, mode and system index, plus nested train data
    /// and the list of available systems. Its node and attribute IDs are numbered independently of
    /// the running data.
    /// </summary>
    public class AtcETCSSettings : ZusiRemoteObject
    {
        /// <summary>
        /// Readonly list that Update rebuilds from ID-2 nodes every time; the instance itself never
        /// changes.
        /// </summary>
        private readonly ObservableCollection<AtcSystemIndex> _stmSystems = new ObservableCollection<AtcSystemIndex>();

        /// <summary>
        /// Refreshed in place from node 3, so TrainData always returns the same instance.
        /// </summary>
        private readonly AtcETCSTrainData _trainData = new AtcETCSTrainData();
        /// <summary>
        /// Zugdaten, die den ETCS-Systemen der Fahrzeuge übergeben werden
        /// </summary>
        public AtcETCSTrainData TrainData => _trainData;

        /// <summary>
        /// Null until a node 4 carrying code 1 or 2 has been received; code 1 maps to false and
        /// code 2 to true.
        /// </summary>
        private bool? _frictionReduced;
        public bool? FrictionReduced
        {
            get { return _frictionReduced; }
            private set
            {
                if (_frictionReduced != value)
                {
                    _frictionReduced = value;
                    RaisePropertyChanged("FrictionReduced");
                }
            }
        }

        private ETCSStatus _status;

        /// <summary>
        /// Read as a byte from attribute ID 1 and cast to the status enum without a range check.
        /// </summary>
        public ETCSStatus Status
        {
            get { return _status; }
            private set
            {
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged("");
                }
            }
        }
        
        /// <summary>
        /// The switch states use bool?, so they start as null. Each one stores whatever
        /// GetValue&lt;bool?&gt; returns, a null result included.
        /// </summary>
        private bool? _stoerschalter;
        public bool? Stoerschalter
        {
            get { return _stoerschalter; }
            private set
            {
                if (_stoerschalter != value)
                {
                    _stoerschalter = value;
                    RaisePropertyChanged("Stoerschalter");
                }
            }
        }
        private bool? _hauptschalter;
        public bool? Hauptschalter
        {
            get { return _hauptschalter; }
            private set
            {
                if (_hauptschalter != value)
                {
                    _hauptschalter = value;
                    RaisePropertyChanged("Hauptschalter");
                }
            }
        }
        private bool? _luftabsperrhahn;
        public bool? Luftabsperrhahn
        {
            get { return _luftabsperrhahn; }
            private set
            {
                if (_luftabsperrhahn != value)
                {
                    _luftabsperrhahn = value;
                    RaisePropertyChanged("Luftabsperrhahn");
                }
            }
        }
        private bool? _quittierschalter;
        public bool? Quittierschalter
        {
            get { return _quittierschalter; }
            private set
            {
                if (_quittierschalter != value)
                {
                    _quittierschalter = value;
                    RaisePropertyChanged("Quittierschalter");
                }
            }
        }
        private bool? _overrideRequest;
        public bool? OverrideRequest
        {
            get { return _overrideRequest; }
            private set
            {
                if (_overrideRequest != value)
                {
                    _overrideRequest = value;
                    RaisePropertyChanged("OverrideRequest");
                }
            }
        }
        private bool? _start; 
        public bool? Start
        {
            get { return _start; }
            private set
            {
                if (_start != value)
                {
                    _start = value;
                    RaisePropertyChanged("Start");
                }
            }
        }
        private ETCSLevel _level;
        public ETCSLevel Level
        {
            get { return _level; }
            private set
            {
                if (_level != value)
                {
                    _level = value;
                    RaisePropertyChanged("Level");
                }
            }
        }
        /// <summary>
        /// The index of a selected system, kept as a raw 16-bit number. Nothing here checks it
        /// against STMSystems.
        /// </summary>
        private ushort _stmIndex;
        public ushort STMIndex
        {
            get { return _stmIndex; }
            private set
            {
                if (_stmIndex != value)
                {
                    _stmIndex = value;
                    RaisePropertyChanged("STMIndex");
                }
            }
        }
        private ETCSMode _mode;
        public ETCSMode Mode
        {
            get { return _mode; }
            private set
            {
                if (_mode != value)
                {
                    _mode = value;
                    RaisePropertyChanged("Mode");
                }
            }
        }
        /// <summary>
        /// Read as a byte from attribute ID 14. Note that it is a TAF mode, while the running data
        /// keeps a separate TAF state.
        /// </summary>
        private TAFMode _tafMode;
        public TAFMode TAFMode
        {
            get { return _tafMode; }
            private set
            {
                if (_tafMode != value)
                {
                    _tafMode = value;
                    RaisePropertyChanged("TAFMode");
                }
            }
        }
        /// <summary>
        /// A plain bool, so unlike the nullable switch states it starts as false.
        /// </summary>
        private bool _restart;
        public bool Restart
        {
            get { return _restart; }
            private set
            {
                if (_restart != value)
                {
                    _restart = value;
                    RaisePropertyChanged("Restart");
                }
            }
        }
        private bool _infoSound;
        public bool InfoSound
        {
            get { return _infoSound; }
            private set
            {
                if (_infoSound != value)
                {
                    _infoSound = value;
                    RaisePropertyChanged("InfoSound");
                }
            }
        }


        /// <summary>
        /// All ATC systems
        /// </summary>
        public ObservableCollection<AtcSystemIndex> STMSystems => _stmSystems;

        public AtcETCSSettings() : base() { }

        internal AtcETCSSettings(IEnumerable<IZusiRemoteControlItem> items) : base(items) { }

        /// <summary>
        /// Follows the same walk as the running data. The system list is cleared first and refilled
        /// from ID-2 nodes, node 3 updates the train data in place, node 4 sets FrictionReduced,
        /// and attributes go to the scalar properties. Unknown IDs are skipped, and an ID that is
        /// absent leaves its value unchanged.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSSettings data)
            {
                this._stmSystems.Clear();
                foreach (var item in data._receivedData)
                {
                    if (item is ZusiRemoteControlNode node)
                    {
                        switch (node.ID)
                        {
                            case 2: this._stmSystems.Add(CreateFromSource<AtcSystemIndex>(node)); break;
                            case 3: this._trainData.Update(new AtcETCSTrainData(node)); break;
                            // Friction node: only its first child is read, as a byte attribute.
                            case 4:
                                // A node without children leaves FrictionReduced untouched.
                                if(node.HasChildren)
                                {
                                    var value = (node[0] as ZusiRemoteControlCommonAttribute).GetValue<byte>();
                                    switch (value)
                                    {
                                        // For example, a first child with value 2 sets true and
                                        // value 1 sets false, while 0 or 3 leaves the previous
                                        // value, null included.
                                        case 1: this.FrictionReduced = false; break;
                                        case 2: this.FrictionReduced = true; break;
                                        default: break;
                                    }
                                }                                
                                break;
                            default: break;
                        }
                    }
                    else if (item is ZusiRemoteControlCommonAttribute value)
                    {
                        switch (value.ID)
                        {
                            case 1: this.Status = (ETCSStatus)value.GetValue<byte>(); break;
                            // IDs 5 to 10 are read as nullable bools into the switch and request
                            // properties.
                            case 5: this.Stoerschalter = value.GetValue<bool?>(); break;
                            case 6: this.Hauptschalter = value.GetValue<bool?>(); break;
                            case 7: this.Luftabsperrhahn = value.GetValue<bool?>(); break;
                            case 8: this.Quittierschalter = value.GetValue<bool?>(); break;
                            case 9: this.OverrideRequest = value.GetValue<bool?>(); break;
                            case 10: this.Start = value.GetValue<bool?>(); break;
                            case 11: this.Level = (ETCSLevel)value.GetValue<ushort>(); break;
                            // Stored as a number and not cast to an enum.
                            case 12: this.STMIndex = value.GetValue<ushort>(); break;
                            case 13: this.Mode = (ETCSMode)value.GetValue<ushort>(); break;
                            case 14: this.TAFMode = (TAFMode)value.GetValue<byte>(); break;
                            case 15: this.Restart = value.GetValue<bool>(); break;
                            case 16: this.InfoSound = value.GetValue<bool>(); break;
                            default: break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Filled from node 3 of the settings. Attribute IDs 1 to 5 are 16-bit numbers and IDs 6 and 7
    /// are strings.
    /// </summary>
    public class AtcETCSTrainData : ZusiRemoteObject
    {
        /// <summary>
        /// Unsigned 16-bit, so the value ranges from 0 to 65535.
        /// </summary>
        private ushort _bremshundertstel;
        public ushort Bremshundertstel
        {
            get { return _bremshundertstel; }
            private set
            {
                if (_bremshundertstel != value)
                {
                    _bremshundertstel = value;
                    RaisePropertyChanged(nameof(Bremshundertstel));
                }
            }
        }
        private ushort _trainCategory;
        /// <summary>
        /// Trainkategorie für ETCS-Brems-Tabellen
        /// </summary>
        public ushort TrainCategory
        {
            get { return _trainCategory; }
            private set
            {
                if (_trainCategory != value)
                {
                    _trainCategory = value;
                    RaisePropertyChanged(nameof(TrainCategory));
                }
            }
        }

        private ushort _trainLength;
        /// <summary>
        /// Länge des fahrenden Zuges
        /// </summary>
        public ushort TrainLength
        {
            get { return _trainLength; }
            private set
            {
                if (_trainLength != value)
                {
                    _trainLength = value;
                    RaisePropertyChanged(nameof(TrainLength));
                }
            }
        }

        private ushort _topSpeed;
        /// <summary>
        /// Höchstgeschwindigkeit des fahrenden Zuges
        /// </summary>
        public ushort TopSpeed
        {
            get { return _topSpeed; }
            private set
            {
                if (_topSpeed != value)
                {
                    _topSpeed = value;
                    RaisePropertyChanged(nameof(TopSpeed));
                }
            }
        }
        private ushort _axleWeight;

        public ushort AxleWeight
        {
            get { return _axleWeight; }
            private set
            {
                if (_axleWeight != value)
                {
                    _axleWeight = value;
                    RaisePropertyChanged(nameof(AxleWeight));
                }
            }
        }

        /// <summary>
        /// Stays null until ID 6 arrives; compared by value before notifying.
        /// </summary>
        private string _trainNumber;
        /// <summary>
        /// ETCS-Zugnummer
        /// </summary>
        public string TrainNumber
        {
            get { return _trainNumber; }
            private set {
                if(_trainNumber != value)
                {
                    _trainNumber = value;
                    RaisePropertyChanged(nameof(TrainNumber));
                }
            }
        }

        /// <summary>
        /// Stays null until ID 7 arrives; an identical text raises no notification.
        /// </summary>
        private string _tfNumber;
        /// <summary>
        /// ETCS-Nummer des Tf
        /// </summary>
        public string TfNumber
        {
            get { return _tfNumber; }
            private set {
                if (_tfNumber != value)
                {
                    _tfNumber = value;
                    RaisePropertyChanged(nameof(TfNumber));
                }
            }
        }

        public AtcETCSTrainData() : base() { }

        /// <summary>
        /// The node wrapper that AtcETCSSettings.Update builds as a throwaway source.
        /// </summary>
        internal AtcETCSTrainData(ZusiRemoteControlNode node) : base([node]) { }

        /// <summary>
        /// Copies IDs 1 to 7 from a same-type source. Other IDs and item kinds are ignored, and any
        /// absent ID leaves its value unchanged.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSTrainData data)
            {
                foreach (var item in data._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute value)
                    {
                        switch (value.ID)
                        {
                            case 1: this.Bremshundertstel = value.GetValue<ushort>(); break;
                            case 2: this.TrainCategory = value.GetValue<ushort>(); break;
                            case 3: this.TrainLength = value.GetValue<ushort>(); break;
                            case 4: this.TopSpeed = value.GetValue<ushort>(); break;
                            case 5: this.AxleWeight = value.GetValue<ushort>(); break;
                            case 6: this.TrainNumber = value.GetValue<string>(); break;
                            case 7: this.TfNumber = value.GetValue<string>(); break;
                            default: break;
                        }
                    }
                }
            }
        }
    }
}
