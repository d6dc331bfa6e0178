using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// Some running data for ATC Fahrsperre
    /// </summary>
    public class AtcFahrsperreRunningData : ZusiRemoteObject
    {
        /// <summary>
        /// Each backing field holds the last value reported, so a setter raises PropertyChanged
        /// only when a received value differs from it.
        /// </summary>
        private bool _lm;
        private bool _lmForcedBraking;
        private uint _counterIntentionalPassing;
        private uint _counterUnintentionalPassing;

        /// <summary>
        /// The LM relay of LZB
        /// </summary>
        public bool LM
        {
            get => _lm; private set
            {
                // Comparing before assigning keeps repeated identical telegrams from redrawing
                // bound displays.
                if (_lm != value)
                {
                    _lm = value;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// If the LM relay enforces a braking
        /// </summary>
        public bool LMForcedBraking
        {
            get => _lmForcedBraking; private set
            {
                if (_lmForcedBraking != value)
                {
                    _lmForcedBraking = value;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Counter of intentional passing of stop signals
        /// </summary>
        public uint CounterIntentionalPassing
        {
            get => _counterIntentionalPassing; private set
            {
                if (_counterIntentionalPassing != value)
                {
                    _counterIntentionalPassing = value;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Counter of unintentional passing of stop signals
        /// </summary>
        public uint CounterUnintentionalPassing
        {
            get => _counterUnintentionalPassing; private set
            {
                if (_counterUnintentionalPassing != value)
                {
                    _counterUnintentionalPassing = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public AtcFahrsperreRunningData() { }

        /// <summary>
        /// Initializes a new instance from already received values from Zusi.
        /// </summary>
        /// <param name="items">Received data</param>
        internal AtcFahrsperreRunningData(IEnumerable<IZusiRemoteControlItem> items) : base(items)
        {
        }

        /// <summary>
        /// Copies all properties from another object into this object
        /// </summary>
        /// <param name="source"></param>
        public override void Update(IUpdateable source)
        {
            // A source of another type is ignored silently, leaving every property unchanged.
            var other = source as AtcFahrsperreRunningData;
            if (other is not null)
            {
                // Values are read from the source's received data, not its properties, so only IDs
                // present in that data change here; absent IDs keep their previous values.
                foreach (var rawItem in other._receivedData)
                {
                    // Only common attributes carry values here; nested nodes in the received data
                    // are skipped.
                    if (rawItem is ZusiRemoteControlCommonAttribute item)
                    {
                        switch (item.ID)
                        {
                            // IDs 1 to 4 map to the four properties; unknown IDs are ignored, and
                            // if an ID repeats, the last occurrence wins.
                            case 1: LM = item.GetValue<bool>(); break;
                            case 2: LMForcedBraking = item.GetValue<bool>(); break;
                            // The counters are unsigned, so a received value can never make them
                            // negative.
                            case 3: CounterIntentionalPassing = item.GetValue<uint>(); break;
                            case 4: CounterUnintentionalPassing = item.GetValue<uint>(); break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Some settings for ATC Fahrsperre
    /// </summary>
    public class AtcFahrsperreSettings : ZusiRemoteObject
    {
        /// <summary>
        /// Null is a real state here: it means the desk is not coupled to the simulation, so it is
        /// kept distinct from false.
        /// </summary>
        private bool? _stoerschalter;
        private bool? _hauptschalter;
        
        /// <summary>
        /// Die Störschalterstellung im aktuellen Führerstand, null wenn nicht an Simulation gekoppelt.
        /// </summary>
        public bool? Stoerschalter
        {
            get => _stoerschalter; private set
            {
                // Nullable comparison treats null and false as different, so a change between them
                // still raises PropertyChanged.
                if (_stoerschalter != value)
                {
                    _stoerschalter = value;
                    RaisePropertyChanged();
                }
            }
        }
        /// <summary>
        /// Die Hauptschalter LZB-Stellung im aktuellen Führerstand, null wenn nicht an Simulation gekoppelt.
        /// </summary>
        public bool? Hauptschalter
        {
            get => _hauptschalter; private set
            {
                if (_hauptschalter != value)
                {
                    _hauptschalter = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Creates an empty instance.
        /// </summary>
        public AtcFahrsperreSettings() { }

        /// <summary>
        /// Initializes a new instance from already received values from Zusi.
        /// </summary>
        /// <param name="items">Received data</param>
        internal AtcFahrsperreSettings(IEnumerable<IZusiRemoteControlItem> items) : base(items)
        {
        }

        /// <summary>
        /// Copies all properties from another object into this object
        /// </summary>
        /// <param name="source"></param>
        public override void Update(IUpdateable source)
        {
            var other = source as AtcFahrsperreSettings;
            if (other is not null)
            {
                foreach (var rawItem in other._receivedData)
                {
                    if (rawItem is ZusiRemoteControlCommonAttribute item)
                    {
                        switch (item.ID)
                        {
                            // Reading as bool? lets a received attribute carry the uncoupled state
                            // through to the property.
                            case 1: Stoerschalter = item.GetValue<bool?>(); break;
                            case 2: Hauptschalter = item.GetValue<bool?>(); break;
                        }
                    }
                }
            }
        }
    }
}
