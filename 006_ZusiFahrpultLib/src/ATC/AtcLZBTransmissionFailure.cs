using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// Indicates a enforced breaking due to a transmission failure.
    /// </summary>
    public class AtcLZBTransmissionFailure : ZusiRemoteObject
    {
        /// <summary>
        /// The speeds and distances are floats compared with exact equality, so any change in the
        /// received value, however small, raises PropertyChanged.
        /// </summary>
        private float _endSpeed;
        private AtcLZBTransmissionFailureStatus _status;
        private float _distance;

        /// <summary>
        /// The end speed to reach
        /// </summary>
        public float EndSpeed { get => _endSpeed; private set { if (_endSpeed != value) { _endSpeed = value; RaisePropertyChanged(); } } }
        /// <summary>
        /// The kind of observed failure.
        /// </summary>
        public AtcLZBTransmissionFailureStatus Status { get => _status; private set { if (_status != value) { _status = value; RaisePropertyChanged(); } } }
        /// <summary>
        /// The distrance in meters to the signal causing this
        /// </summary>
        public float Distance { get => _distance; private set { if (_distance != value) { _distance = value; RaisePropertyChanged(); } } }

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public AtcLZBTransmissionFailure() { }

        /// <summary>
        /// Initializes a new instance from already received raw data.
        /// </summary>
        /// <param name="node">The raw data.</param>
        internal AtcLZBTransmissionFailure(ZusiRemoteControlNode node) : base(new IZusiRemoteControlItem[] { node }) { }

        /// <summary>
        /// Copies all properties from another object into this object
        /// </summary>
        /// <param name="source"></param>
        public override void Update(IUpdateable source)
        {
            // A source of another type leaves EndSpeed, Status and Distance unchanged.
            var other = source as AtcLZBTransmissionFailure;
            if (other is not null)
            {
                // Only IDs present in the source's received data change here; missing IDs keep
                // their previous values.
                foreach (var rawItem in other._receivedData)
                {
                    if (rawItem is ZusiRemoteControlCommonAttribute item)
                    {
                        switch (item.ID)
                        {
                            case 1: EndSpeed = item.GetValue<float>(); break;
                            // The status arrives as a ushort and is cast without a range check, so
                            // an undefined number becomes an unnamed enum value rather than
                            // failing.
                            case 2: Status = (AtcLZBTransmissionFailureStatus)item.GetValue<ushort>(); break;
                            case 3: Distance = item.GetValue<float>(); break;
                        }
                    }
                }
            }
        }
    }
}
