/*
 * Describes one track switch: its label, construction kind, type, position, direction of travel
 * and circulation mode. Each is a property that raises a change notification only on a real
 * change. Weichen builds one Weiche per child node with ID 1 and clears its list before each
 * rebuild. Update copies attribute values from another Weiche, routing each by ID 1 to 6.
 * Attributes with other IDs and nested nodes are ignored.
 */
using Solnetro;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Infopaket Weichen
    /// </summary>
    public class Weiche : ZusiRemoteObject
    {
        /// <summary>
        /// Erstellt eine leere Instanz.
        /// </summary>
        public Weiche()
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Erstellt eine Instanz für angegebenen Quelldaten.
        /// </summary>
        /// <param name="node">Knoten</param>
        internal Weiche(ZusiRemoteControlNode node) : base([node])
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Bezeichnung der Weiche
        /// </summary>
        public string Bezeichnung
        {
            // Null until ID 1 arrives; compared by string value, so resending the same label
            // raises no notification.
            get => this._bezeichnung;
            private set
            {
                if (this._bezeichnung != value)
                {
                    this._bezeichnung = value;

                    this.RaisePropertyChanged(nameof(Bezeichnung));
                }
            }
        }

        /// <summary>
        /// Bauart
        /// </summary>
        public WeichenBauart Bauart
        {
            // Read as an int from ID 2 and cast without a range check.
            get => this._bauart;
            private set
            {
                if (this._bauart != value)
                {
                    this._bauart = value;

                    this.RaisePropertyChanged(nameof(Bauart));
                }
            }
        }

        /// <summary>
        /// Typ
        /// </summary>
        public WeichenTyp Typ
        {
            // Read as an int from ID 3, like Bauart, while the remaining enums come from bytes.
            get => this._typ;
            private set
            {
                if (this._typ != value)
                {
                    this._typ = value;

                    this.RaisePropertyChanged(nameof(Typ));
                }
            }
        }

        /// <summary>
        /// Lage
        /// </summary>
        public WeichenLage Lage
        {
            // Read as a byte from ID 4.
            get => this._lage;
            private set
            {
                if (this._lage != value)
                {
                    this._lage = value;

                    this.RaisePropertyChanged(nameof(Lage));
                }
            }
        }

        /// <summary>
        /// Fahrtrichtung
        /// </summary>
        public WeichenFahrtrichtung Fahrtrichtung
        {
            // Read as a byte from ID 5.
            get => this._fahrtrichtung;
            private set
            {
                if (this._fahrtrichtung != value)
                {
                    this._fahrtrichtung = value;

                    this.RaisePropertyChanged(nameof(Fahrtrichtung));
                }
            }
        }

        /// <summary>
        /// Umlaufbetrieb
        /// </summary>
        public WeichenUmlaufModus UmlaufModus
        {
            // Read as a byte from ID 6, the last ID handled.
            get => this._umlaufModus;
            private set
            {
                if (this._umlaufModus != value)
                {
                    this._umlaufModus = value;

                    this.RaisePropertyChanged(nameof(UmlaufModus));
                }
            }
        }

        /// <summary>
        /// Überträgt die komprimierten Daten aus anderen Datenobjekten.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        public override void Update(IUpdateable source)
        {
            // A source of another type leaves all properties unchanged.
            if (source is Weiche upSource)
            {
                // Attributes are applied in received order, so a repeated ID ends with its last
                // value. Missing IDs keep the previous value.
                foreach (var item in upSource._receivedData)
                {
                    // Child nodes are skipped here; only attributes describe a single switch.
                    if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        // IDs outside 1 to 6 have no case and are ignored.
                        switch (attr.ID)
                        {
                            case 1:
                                this.Bezeichnung = attr.GetValue<string>();
                                break;

                            case 2:
                                // The int is cast to WeichenBauart as is; a number with no
                                // matching member is stored unchanged.
                                this.Bauart = (WeichenBauart)attr.GetValue<int>();
                                break;

                            case 3:
                                this.Typ = (WeichenTyp)attr.GetValue<int>();
                                break;

                            case 4:
                                this.Lage = (WeichenLage)attr.GetValue<byte>();
                                break;

                            case 5:
                                this.Fahrtrichtung = (WeichenFahrtrichtung)attr.GetValue<byte>();
                                break;

                            case 6:
                                this.UmlaufModus = (WeichenUmlaufModus)attr.GetValue<byte>();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bezeichnung der Weiche
        /// </summary>
        private string _bezeichnung;

        /// <summary>
        /// Bauart
        /// </summary>
        private WeichenBauart _bauart;

        /// <summary>
        /// Typ
        /// </summary>
        private WeichenTyp _typ;

        /// <summary>
        /// Lage
        /// </summary>
        private WeichenLage _lage;

        /// <summary>
        /// Fahrtrichtung
        /// </summary>
        private WeichenFahrtrichtung _fahrtrichtung;

        /// <summary>
        /// Umlaufbetrieb
        /// </summary>
        private WeichenUmlaufModus _umlaufModus;
    }
}
