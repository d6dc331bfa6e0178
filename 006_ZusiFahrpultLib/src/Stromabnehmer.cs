using Solnetro;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Zustand der Stromabnehmer.
    /// </summary>
    public class Stromabnehmer : ObservableObject, IUpdateable
    {
        /// <summary>
        /// Erstellt eine leere Instanz.
        /// </summary>
        public Stromabnehmer()
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Erstellt eine Instanz für die angegebenen Eingangsdaten.
        /// </summary>
        /// <param name="attr">Eingangsdaten</param>
        internal Stromabnehmer(ZusiRemoteControlCommonAttribute attr)
        {
            // The value arrives as a float and is truncated to an unsigned bit field; a fractional
            // part is dropped, so 5.0 becomes 5 (bits 0 and 2 set).
            this._value = (uint)attr.GetValue<float>();
        }

        /// <summary>
        /// Gibt an, ob der Stromabnehmer 1 oben ist.
        /// </summary>
        public bool SA1 => this.GetStatus(1) == StatusStromabnehmer.Oben;

        /// <summary>
        /// Gibt an, ob der Stromabnehmer 1 hebt.
        /// </summary>
        public bool SA1_Hebt => this.GetStatus(1) == StatusStromabnehmer.Hebt;

        /// <summary>
        /// Gibt an, ob der Stromabnehmer 2 oben ist.
        /// </summary>
        public bool SA2 => this.GetStatus(2) == StatusStromabnehmer.Oben;

        /// <summary>
        /// Gibt an, ob der Stromabnehmer 2 hebt.
        /// </summary>
        public bool SA2_Hebt => this.GetStatus(2) == StatusStromabnehmer.Hebt;

        /// <summary>
        /// Gibt an, ob der Stromabnehmer 3 oben ist.
        /// </summary>
        public bool SA3 => this.GetStatus(3) == StatusStromabnehmer.Oben;

        /// <summary>
        /// Gibt an, ob der Stromabnehmer 3 hebt.
        /// </summary>
        public bool SA3_Hebt => this.GetStatus(3) == StatusStromabnehmer.Hebt;

        /// <summary>
        /// Gibt an, ob der Stromabnehmer 4 oben ist.
        /// </summary>
        public bool SA4 => this.GetStatus(4) == StatusStromabnehmer.Oben;

        /// <summary>
        /// Gibt an, ob der Stromabnehmer 4 hebt.
        /// </summary>
        public bool SA4_Hebt => this.GetStatus(4) == StatusStromabnehmer.Hebt;

        /// <summary>
        /// Ermittelt den Zustand des angegebenen Stromabnehmers.
        /// </summary>
        /// <param name="stromabnehmer">Nummer des gewünschten Stromabnehmers</param>
        /// <returns>gewünschter Zustand des gewünschten Stromabnehmers</returns>
        /// <exception cref="ArgumentOutOfRangeException">der angegebene Stromabnehmer ist ungültig</exception>
        public StatusStromabnehmer GetStatus(int stromabnehmer)
        {
            // Only pantographs 1 to 4 exist in the bit field; any other number is rejected rather
            // than reading unrelated bits.
            if ((stromabnehmer < 1) || (stromabnehmer > 4))
                throw new ArgumentOutOfRangeException(nameof(stromabnehmer));

            // Bit n-1 in the low nibble means "raised"; for pantograph 3 the mask is 1 << 2 = 4.
            var mask = (uint)(1 << (stromabnehmer - 1));

            // The raised bit takes precedence, so a value with both the raised and lifting bit set
            // reports Oben.
            if ((this._value & mask) != 0)
                return StatusStromabnehmer.Oben;
            else
            {
                // The lifting flag sits four bits higher in the high nibble; for pantograph 3 the
                // mask moves from 4 to 64.
                mask <<= 4;

                // With neither bit set the pantograph counts as down, which is also the state of
                // an empty instance whose value is zero.
                return (this._value & mask) != 0 ? StatusStromabnehmer.Hebt : StatusStromabnehmer.Unten;
            }
        }

        /// <summary>
        /// Überträgt die komprimierten Daten aus anderen Datenobjekten.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        public void Update(IUpdateable source)
        {
            // Sources of another type are ignored silently, leaving the current state and raising
            // no notification.
            if (source is Stromabnehmer upSource)
            {
                this._value = upSource._value;

                // All eight properties are computed from the single bit field, so every one is
                // announced on each update, even if no bit changed.
                this.RaisePropertyChanged(_allProperties);
            }
        }

        private uint _value;

        /// <summary>
        /// These names must match the public property names exactly, otherwise bound panels miss
        /// the change.
        /// </summary>
        private static readonly string[] _allProperties = ["SA1", "SA1_Hebt", "SA2", "SA2_Hebt", "SA3", "SA3_Hebt", "SA4", "SA4_Hebt"];
    }
}
