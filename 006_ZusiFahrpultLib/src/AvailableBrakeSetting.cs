using Solnetro;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Zeigt eine zur Verfügung stehende Bremsstellung inklusive ihrer Eigenschaften an.
    /// </summary>
    [Serializable]
    public sealed class AvailableBrakeSetting : ZusiRemoteObject
    {
        /// <summary>
        /// Erstellt eine leere Instanz.
        /// </summary>
        public AvailableBrakeSetting()
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Erstellt eine Instanz mit angegebenen Eingangsdaten.
        /// </summary>
        /// <param name="node">Knoten</param>
        internal AvailableBrakeSetting(ZusiRemoteControlNode node)
            : base([node])
        {
            // keine weiteren Aktivitäten
        }

        /// <summary>
        /// Bremsstellung.
        /// </summary>
        public BrakeSetting BrakeSetting
        {
            get => this._brakeSetting;
            private set
            {
                if (this._brakeSetting != value)
                {
                    this._brakeSetting = value;

                    this.RaisePropertyChanged(nameof(BrakeSetting));
                }
            }
        }

        /// <summary>
        /// Rechenwert der Bremsmasse dieser Bremsstellung.
        /// </summary>
        public float BrakeWeight
        {
            get => this._brakeWeight;
            private set
            {
                if (this._brakeWeight != value)
                {
                    this._brakeWeight = value;

                    this.RaisePropertyChanged(nameof(BrakeWeight));
                }
            }
        }

        /// <summary>
        /// Gibt an, ob diese Bremsstellung wirksam ist.
        /// </summary>
        public bool Effective
        {
            get => this._effective;
            private set
            {
                if (this._effective != value)
                {
                    this._effective = value;

                    this.RaisePropertyChanged(nameof(Effective));
                }
            }
        }

        /// <summary>
        /// Gibt die textuelle Repräsentation der Daten zurück.
        /// </summary>
        /// <returns>textuelle Repräsentation des Objekts</returns>
        public override string ToString() => $"Bremsstellung: {BrakeSetting}, Bremsmasse: {BrakeWeight}, wirksam: {Effective}";

        /// <summary>
        /// Überträgt die komprimierten Daten aus anderen Datenobjekten.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        public override void Update(IUpdateable source)
        {
            // Values absent from the received data remain as they were; an empty instance reports
            // setting zero, weight 0 and not effective.
            if (source is AvailableBrakeSetting upSource)
            {
                foreach (var item in upSource._receivedData)
                {
                    if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        switch (attr.ID)
                        {
                            case 1:
                                // The byte is cast without validation, so an undefined code shows
                                // up in ToString as a number rather than a name.
                                this.BrakeSetting = (BrakeSetting)attr.GetValue<byte>();
                                break;

                            case 2:
                                this.BrakeWeight = attr.GetValue<float>();
                                break;

                            case 3:
                                this.Effective = attr.GetValue<bool>();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bremsstellung
        /// </summary>
        private BrakeSetting _brakeSetting;

        /// <summary>
        /// Bremsmasse
        /// </summary>
        private float _brakeWeight;

        /// <summary>
        /// Wirksamkeit
        /// </summary>
        private bool _effective;
    }
}
