/*
 * Holds three 16-bit figures set for the ZUB unit, each a read-only property that notifies only on
 * a real change. Update copies them from another AtcZUBSettings built around received items.
 * Attribute IDs 1, 3 and 4 are read, and every other ID, including 2, is ignored. A missing
 * attribute leaves its property unchanged.
 */
using System.Collections.Generic;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    public class AtcZUBSettings : ZusiRemoteObject
    {
        private ushort _bremshundertstel;
        private ushort _trainLength;
        private ushort _vmz;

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
        /// Creates an empty instance with all three figures at zero until the first update.
        /// </summary>
        public AtcZUBSettings() { }

        internal AtcZUBSettings(IEnumerable<IZusiRemoteControlItem> items) : base(items) { }

        /// <summary>
        /// Any source of another type is ignored, and when an ID repeats, its last value wins.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcZUBSettings atcZUBSettings)
            {
                foreach (IZusiRemoteControlItem item in atcZUBSettings._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        switch (attr.ID)
                        {
                            case 1:
                                Bremshundertstel = attr.GetValue<ushort>();
                                break;
                            // IDs are not contiguous here, so a shift in numbering would silently
                            // leave a value unset rather than fail.
                            case 3:
                                TrainLength = attr.GetValue<ushort>();
                                break;
                            case 4:
                                VMZ = attr.GetValue<ushort>();
                                break;
                        }
                    }
                }
            }
        }
    }
}
