/*
 * Event-argument types that the library passes to subscribers for connection, data, operation and
 * dump events. Each one wraps values taken from an internal message object, and every constructor
 * is internal except the one on DumpEventArgs. The data-carrying types copy their input into a
 * private array at construction, so each event holds a snapshot of the sequence as it was then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;
using Array = System.Array;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Is used for the ClientConnected event.
    /// </summary>
    public class ClientConnectedEventArgs : EventArgs
    {
        /// <summary>
        /// A null ackNeededData becomes a null bool? here, and the main constructor then turns that
        /// into false. ackHello is read directly, so it must not be null.
        /// </summary>
        internal ClientConnectedEventArgs(AckHello ackHello, AckNeededData ackNeededData)
          : this(ackHello.Accepted, ackHello.ZusiVersion, ackHello.ConnectionInfo, ackHello.TimeTableDate, (ackNeededData is null) ? (bool?)null : ackNeededData.Accepted)
        {
        }

        internal ClientConnectedEventArgs(bool clientAccepted, string zusiVersion, string zusiConnectionInfo, DateTime? timetableDate, bool? neededDataAccepted)
        {
            ClientAccepted = clientAccepted;
            // false covers both a rejected and an absent needed-data acknowledgement, so callers
            // cannot tell these two cases apart.
            NeededDataAccepted = neededDataAccepted ?? false;
            TimeTableDate = timetableDate;
            ZusiVersion = zusiVersion;
            ZusiConnectionInfo = zusiConnectionInfo;
        }

        public bool ClientAccepted { get; private set; }

        public bool NeededDataAccepted { get; private set; }

        public DateTime? TimeTableDate { get; private set; }

        public string ZusiVersion { get; private set; }

        public string ZusiConnectionInfo { get; private set; }
    }

    /// <summary>
    /// Is used for the FtdDataReceived event.
    /// </summary>
    public class FtdDataReceivedEventArgs : EventArgs
    {
        private readonly FtdIdValuePair[] _values;

        public IEnumerable<FtdIdValuePair> Values
        {
            get { return _values; }
        }

        public FtdIdValuePair this[int index]
        {
            // Returns null instead of throwing for an index outside 0 to Length-1; for example,
            // index 3 on three values gives null.
            get { return (_values != null) && (index >= 0) && (index < _values.Length) ? _values[index] : null; }
        }

        internal FtdDataReceivedEventArgs(FtdData data)
        {
            // ToArray snapshots the values at the moment the event is created.
            _values = data.Values.ToArray();
        }
    }

    /// <summary>
    /// Is used for the OperationReceived event.
    /// </summary>
    public class OperationReceivedEventArgs : EventArgs
    {
        public Operation Operation { get; private set; }

        internal OperationReceivedEventArgs(Operation operation)
        {
            Operation = operation;
        }
    }

    /// <summary>
    /// Is used for the ProgDataReceived event.
    /// </summary>
    public class ProgDataReceivedEventArgs : EventArgs
    {
        private readonly ProgIdValuePair[] _values;

        public IEnumerable<ProgIdValuePair> Values
        {
            get { return _values; }
        }

        public ProgIdValuePair this[int index]
        {
            // Follows the same bounds rule as the FTD indexer: a negative or too-large index gives
            // null.
            get { return (_values != null) && (index >= 0) && (index < _values.Length) ? _values[index] : null; }
        }

        internal ProgDataReceivedEventArgs(ProgData data)
        {
            _values = data.Values.ToArray();
        }
    }

    /// <summary>
    /// Is used for the DumpEvent.
    /// </summary>
    public class DumpEventArgs : EventArgs
    {
        private readonly byte[] _data;

        /// <summary>
        /// Returns the internal array itself, so a subscriber that changes its bytes changes them
        /// for every other subscriber of the same event.
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Keeps only the first length bytes; for example, a 4096-byte buffer with length 12 yields
        /// a 12-byte Data. Array.Copy throws if length exceeds the size of data.
        /// </summary>
        public DumpEventArgs(byte[] data, int length)
        {
            _data = new byte[length];
            Array.Copy(data, _data, length);
        }
    }
}
