/*
 * Holds the live measurements of one vehicle: brake cylinder pressure, main air pipe pressure,
 * traction, motor rotation speed, and the maximum traction and dynamic brake force for the current
 * speed range. Each value is a float property that raises a change notification only when the
 * value really changes. The internal constructor hands a single node to the base class. Update
 * later reads the attributes received for another FahrzeugFahrdaten and assigns them by ID 1 to 6.
 * ZugFahrdaten builds one instance per vehicle node with ID 1, so each instance carries the values
 * of one vehicle only.
 */
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Fahrzeugdaten.
    /// </summary>
    public sealed class FahrzeugFahrdaten : ZusiRemoteObject
    {
        /// <summary>
        /// Erstellt eine leere Instanz.
        /// </summary>
        public FahrzeugFahrdaten()
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Erstellt eine Instanz für angegebenen Quelldaten.
        /// </summary>
        /// <param name="node">Knoten</param>
        internal FahrzeugFahrdaten(ZusiRemoteControlNode node) : base([node])
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Momentan gemessener Bremszylinderdruck.
        /// </summary>
        public float BrakeCylinderPressure
        {
            // All six values start at 0 until their attribute arrives, and keep their last value
            // when a later update does not contain that ID.
            get => this._brakeCylinderPressure;
            private set
            {
                // The float comparison is exact, so any tiny difference notifies. A NaN value
                // compares unequal to itself, so receiving NaN raises the notification on every
                // update.
                if (this._brakeCylinderPressure != value)
                {
                    this._brakeCylinderPressure = value;

                    this.RaisePropertyChanged(nameof(BrakeCylinderPressure));
                }
            }
        }

        /// <summary>
        /// Momentaner Druck in der Hauptluftleitung.
        /// </summary>
        public float MainAirPipePressure
        {
            // Fed by attribute ID 2.
            get => this._mainAirPipePressure;
            private set
            {
                if (this._mainAirPipePressure != value)
                {
                    this._mainAirPipePressure = value;

                    this.RaisePropertyChanged(nameof(MainAirPipePressure));
                }
            }
        }

        /// <summary>
        /// Gesamtzugkraft des Zuges.
        /// </summary>
        public float Traction
        {
            // Fed by attribute ID 3; it is one total value for the train, although it is stored
            // per vehicle instance.
            get => this._traction;
            private set
            {
                if (this._traction != value)
                {
                    this._traction = value;

                    this.RaisePropertyChanged(nameof(Traction));
                }
            }
        }

        /// <summary>
        /// Momentane Umdrehungsgeschwindigkeit von Motoren.
        /// </summary>
        public float RotationSpeed
        {
            // Fed by attribute ID 4.
            get => this._rotationSpeed;
            private set
            {
                if (this._rotationSpeed != value)
                {
                    this._rotationSpeed = value;

                    this.RaisePropertyChanged(nameof(RotationSpeed));
                }
            }
        }

        /// <summary>
        /// Maximale Zugkraft im aktuellen Geschwindigkeitsbreich.
        /// </summary>
        public float MaxTractionForSpeed
        {
            // Fed by attribute ID 5; the value depends on the current speed range and changes as
            // that range changes.
            get => this._maxTractionForSpeed;
            private set
            {
                if (this._maxTractionForSpeed != value)
                {
                    this._maxTractionForSpeed = value;

                    this.RaisePropertyChanged(nameof(MaxTractionForSpeed));
                }
            }
        }

        /// <summary>
        /// Maximale dynamische Bremse im aktuellen Geschwindigkeitsbereich.
        /// </summary>
        public float MaxDynBrakeForceForSpeed
        {
            // Fed by attribute ID 6, the last ID this class reads.
            get => this._maxDynBrakeForceForSpeed;
            private set
            {
                if (this._maxDynBrakeForceForSpeed != value)
                {
                    this._maxDynBrakeForceForSpeed = value;

                    this.RaisePropertyChanged(nameof(MaxDynBrakeForceForSpeed));
                }
            }
        }

        /// <summary>
        /// Überträgt die komprimierten Daten aus anderen Datenobjekten.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        public override void Update(IUpdateable source)
        {
            // A source of any other type leaves every value unchanged and raises no notification.
            if (source is FahrzeugFahrdaten upSource)
            {
                // Attributes are applied in received order, so if an ID occurs twice the later
                // value overwrites the earlier one and both raise notifications when they differ.
                foreach (var item in upSource._receivedData)
                {
                    // Nested nodes in the received data are skipped; only plain attributes carry
                    // these values.
                    if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        // IDs outside 1 to 6 have no case and are ignored.
                        switch (attr.ID)
                        {
                            case 1:
                                // Every ID in this class is read as a float, so the setter's
                                // equality check decides whether listeners are told.
                                this.BrakeCylinderPressure = attr.GetValue<float>();
                                break;

                            case 2:
                                this.MainAirPipePressure = attr.GetValue<float>();
                                break;

                            case 3:
                                this.Traction = attr.GetValue<float>();
                                break;

                            case 4:
                                this.RotationSpeed = attr.GetValue<float>();
                                break;

                            case 5:
                                this.MaxTractionForSpeed = attr.GetValue<float>();
                                break;

                            case 6:
                                this.MaxDynBrakeForceForSpeed = attr.GetValue<float>();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bremszylinderdruck
        /// </summary>
        private float _brakeCylinderPressure;

        /// <summary>
        /// Druck in der Hauptluftleitung
        /// </summary>
        private float _mainAirPipePressure;

        /// <summary>
        /// Gesamtzugkraft
        /// </summary>
        private float _traction;

        /// <summary>
        /// Umdrehungsgeschwindigkeit
        /// </summary>
        private float _rotationSpeed;

        /// <summary>
        /// Maximale Zugkraft
        /// </summary>
        private float _maxTractionForSpeed;

        /// <summary>
        /// Maximale dynamische Bremse
        /// </summary>
        private float _maxDynBrakeForceForSpeed;
    }
}
