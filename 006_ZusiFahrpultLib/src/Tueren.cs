/*
 * Holds the door state of a vehicle as a set of properties that raise a change notification,
 * covering door status per side, interlocks, side selector, lamps and indicator states. Update
 * takes another Tueren whose received data came from nodes, walks its attributes and routes each
 * by numeric ID to a private setter. Each setter stores and notifies only when the value differs.
 * Setting Bauart also derives DoorSystem through SetDoorSystem, so the door-system notification is
 * raised before the Bauart one. The static StatusTuer2String turns a door state into German
 * display text and is what the StatusTuer2String value converter calls.
 */
using log4net;
using Solnetro;
using System.Reflection;
using ZusiFahrpultLib.ZusiRemote;
using ZusiKlassenLib.Vehicle;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Türen
    /// </summary>
    public class Tueren : ZusiRemoteObject
    {
        /// <summary>
        /// Erstellt eine leere Instanz.
        /// </summary>
        public Tueren()
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Erstellt eine Instanz mit angegebenen Eingangsdaten.
        /// </summary>
        /// <param name="nodes">Knoten</param>
        internal Tueren(IEnumerable<ZusiRemoteControlNode> nodes) : base(nodes)
        {
            // keine weiteren Aktivitäten
        }

        /// <summary>
        /// Bauart
        /// </summary>
        public string Bauart
        {
            // Null until an attribute with ID 1 has been applied, because the backing field has no
            // initializer.
            get => this._bauart;
            private set
            {
                // Strings are compared by value, so resending the same type text neither
                // recomputes DoorSystem nor raises a notification.
                if (this._bauart != value)
                {
                    this._bauart = value;

                    // DoorSystem is derived before the Bauart notification is raised, so a
                    // listener reacting to Bauart already sees the matching DoorSystem.
                    this.SetDoorSystem();

                    this.RaisePropertyChanged(nameof(Bauart));
                }
            }
        }

        /// <summary>
        /// Art des Türsystems
        /// </summary>
        public DoorSystem DoorSystem
        {
            // Set only by SetDoorSystem. It holds 0 before any Bauart arrives and whenever the
            // type text is empty or not recognised.
            get => this._doorSystem;
            private set
            {
                // Because equal values are skipped, changing Bauart between two texts that map to
                // the same system raises only the Bauart notification.
                if (this._doorSystem != value)
                {
                    this._doorSystem = value;

                    this.RaisePropertyChanged(nameof(DoorSystem));
                }
            }
        }

        /// <summary>
        /// Status Tür links
        /// </summary>
        public StatusTuer StatusLinks
        {
            // Starts as StatusTuer.Unknown until ID 2 arrives. StatusTuer2String has no branch for
            // Unknown and shows it as "--".
            get => this._statusLinks;
            private set
            {
                if (this._statusLinks != value)
                {
                    this._statusLinks = value;

                    this.RaisePropertyChanged(nameof(StatusLinks));
                }
            }
        }

        /// <summary>
        /// Status Tür rechts
        /// </summary>
        public StatusTuer StatusRechts
        {
            // Right-hand counterpart of StatusLinks. It also starts as Unknown and is fed by ID 3.
            get => this._statusRechts;
            private set
            {
                if (this._statusRechts != value)
                {
                    this._statusRechts = value;

                    this.RaisePropertyChanged(nameof(StatusRechts));
                }
            }
        }

        /// <summary>
        /// Sperre der Zugtechnik bei noch offenen Türen
        /// </summary>
        public bool TraktionsSperre
        {
            // False until ID 4 arrives.
            get => this._traktionsSperre;
            private set
            {
                if (this._traktionsSperre != value)
                {
                    this._traktionsSperre = value;

                    this.RaisePropertyChanged(nameof(TraktionsSperre));
                }
            }
        }

        /// <summary>
        /// Stellung des Türenwahlschalters
        /// </summary>
        public StatusSeitenwahlschalter Seitenwahlschalter
        {
            // Holds the enum's zero value until ID 5 arrives, because the backing field has no
            // initializer.
            get => this._seitenwahlschalter;
            private set
            {
                if (this._seitenwahlschalter != value)
                {
                    this._seitenwahlschalter = value;

                    this.RaisePropertyChanged(nameof(Seitenwahlschalter));
                }
            }
        }

        /// <summary>
        /// Leuchtmelder linke Türen öffnen
        /// </summary>
        public bool LMLinks
        {
            // False until ID 6 arrives.
            get => this._lmLinks;
            private set
            {
                if (this._lmLinks != value)
                {
                    this._lmLinks = value;

                    this.RaisePropertyChanged(nameof(LMLinks));
                }
            }
        }

        /// <summary>
        /// Leuchtmelder rechte Türen öffnen
        /// </summary>
        public bool LMRechts
        {
            // False until ID 7 arrives.
            get => this._lmRechts;
            private set
            {
                if (this._lmRechts != value)
                {
                    this._lmRechts = value;

                    this.RaisePropertyChanged(nameof(LMRechts));
                }
            }
        }

        /// <summary>
        /// Melder linke Tür
        /// </summary>
        public StatusMelder MelderLinks
        {
            // Starts at StatusMelder.Aus rather than the enum's zero value, and is fed by ID 8.
            get => this._melderLinks;
            private set
            {
                if (this._melderLinks != value)
                {
                    this._melderLinks = value;

                    this.RaisePropertyChanged(nameof(MelderLinks));
                }
            }
        }

        /// <summary>
        /// Melder rechte Tür
        /// </summary>
        public StatusMelder MelderRechts
        {
            // Starts at StatusMelder.Aus and is fed by ID 9.
            get => this._melderRechts;
            private set
            {
                if (this._melderRechts != value)
                {
                    this._melderRechts = value;

                    this.RaisePropertyChanged(nameof(MelderRechts));
                }
            }
        }

        /// <summary>
        /// Leuchtmelder Türen schließen
        /// </summary>
        public bool LMSchliessen
        {
            // The lamp flag for closing is fed by ID 10, separately from the indicator state
            // MelderSchliessen.
            get => this._lmSchliessen;
            private set
            {
                if (this._lmSchliessen != value)
                {
                    this._lmSchliessen = value;

                    this.RaisePropertyChanged(nameof(LMSchliessen));
                }
            }
        }

        /// <summary>
        /// Melder Türen schließen
        /// </summary>
        public StatusMelder MelderSchliessen
        {
            // Starts at StatusMelder.Aus and is fed by ID 11.
            get => this._melderSchliessen;
            private set
            {
                if (this._melderSchliessen != value)
                {
                    this._melderSchliessen = value;

                    this.RaisePropertyChanged(nameof(MelderSchliessen));
                }
            }
        }

        /// <summary>
        /// Leuchtmelder Seitenwahl
        /// </summary>
        public bool LMLinksRechts
        {
            // Fed by ID 12.
            get => this._lmLinksRechts;
            private set
            {
                if (this._lmLinksRechts != value)
                {
                    this._lmLinksRechts = value;

                    this.RaisePropertyChanged(nameof(LMLinksRechts));
                }
            }
        }

        /// <summary>
        /// Melder Seitenwahl Links bzw. Rechts
        /// </summary>
        public StatusMelder MelderLinksRechts
        {
            // Starts at StatusMelder.Aus and is fed by ID 13.
            get => this._melderLinksRechts;
            private set
            {
                if (this._melderLinksRechts != value)
                {
                    this._melderLinksRechts = value;

                    this.RaisePropertyChanged(nameof(MelderLinksRechts));
                }
            }
        }

        /// <summary>
        /// Türfahrgestelle sind freigegeben (linke Seite)
        /// </summary>
        public bool CommonOpenLeft
        {
            // Fed by ID 14.
            get => this._commonOpenLeft;
            private set
            {
                if (this._commonOpenLeft != value)
                {
                    this._commonOpenLeft = value;

                    this.RaisePropertyChanged(nameof(CommonOpenLeft));
                }
            }
        }

        /// <summary>
        /// Türfahrgestelle sind freigegeben (rechte Seite)
        /// </summary>
        public bool CommonOpenRight
        {
            // Fed by ID 15.
            get => this._commonOpenRight;
            private set
            {
                if (this._commonOpenRight != value)
                {
                    this._commonOpenRight = value;

                    this.RaisePropertyChanged(nameof(CommonOpenRight));
                }
            }
        }

        /// <summary>
        /// Allgemeiner Türstatus (linke Seite)
        /// </summary>
        public StatusMelder MelderCommonOpenLeft
        {
            // Starts at StatusMelder.Aus and is fed by ID 16.
            get => this._melderCommonOpenLeft;
            private set
            {
                if (this._melderCommonOpenLeft != value)
                {
                    this._melderCommonOpenLeft = value;

                    this.RaisePropertyChanged(nameof(MelderCommonOpenLeft));
                }
            }
        }

        /// <summary>
        /// Allgemeiner Türstatus (rechte Seite)
        /// </summary>
        public StatusMelder MelderCommonOpenRight
        {
            // Starts at StatusMelder.Aus and is fed by ID 17.
            get => this._melderCommonOpenRight;
            private set
            {
                if (this._melderCommonOpenRight != value)
                {
                    this._melderCommonOpenRight = value;

                    this.RaisePropertyChanged(nameof(MelderCommonOpenRight));
                }
            }
        }

        /// <summary>
        /// VA ist im grünen Bereich
        /// </summary>
        public bool LMGreenLoop
        {
            // False until ID 18 arrives.
            get => this._lmGreenLoop;
            private set
            {
                if (this._lmGreenLoop != value)
                {
                    this._lmGreenLoop = value;

                    this.RaisePropertyChanged(nameof(LMGreenLoop));
                }
            }
        }

        /// <summary>
        /// Gibt die Sicherheit der Türen an.
        /// </summary>
        public bool DoorsUnsafe
        {
            // Fed by ID 20. No attribute with ID 19 is read by Update.
            get => this._doorsUnsafe;
            private set
            {
                if (this._doorsUnsafe != value)
                {
                    this._doorsUnsafe = value;

                    this.RaisePropertyChanged(nameof(DoorsUnsafe));
                }
            }
        }

        /// <summary>
        /// Ermittelt die textuelle Repräsentation eines Türstatus.
        /// </summary>
        /// <param name="st">Türstatus</param>
        /// <returns>Textuelle Repräsentation des Türstatus</returns>
        public static string StatusTuer2String(StatusTuer st) => st switch
        {
            StatusTuer.Blocked => "blockiert",
            StatusTuer.Closed => "zu",
            StatusTuer.Closing => "schließt",
            StatusTuer.Malfunction => "gestört",
            StatusTuer.Offen => "offen",
            StatusTuer.Opening => "öffnet",
            StatusTuer.PassExchCompleted => "Fahrgastwechsel abgeschlossen",
            _ => "--",
        };

        /// <summary>
        /// Merkt sich den Türstatus links.
        /// </summary>
        private StatusTuer _statusLinks = StatusTuer.Unknown;

        /// <summary>
        /// Merkt sich den Türstatus rechts.
        /// </summary>
        private StatusTuer _statusRechts = StatusTuer.Unknown;

        /// <summary>
        /// Überträgt die komprimierten Daten aus anderen Datenobjekten.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        public override void Update(IUpdateable source)
        {
            // A source of any other type leaves every property unchanged.
            if (source is Tueren upSource)
            {
                // Attributes are applied in received order, so a repeated ID ends with its last
                // value. Properties whose ID is absent keep their previous value.
                foreach (var item in upSource._receivedData)
                {
                    // Nested nodes in the received data are skipped; only attributes are read
                    // here.
                    if (item is ZusiRemoteControlCommonAttribute attr)
                    {
                        // IDs without a case, such as 19 or anything above 20, are ignored without
                        // a log entry.
                        switch (attr.ID)
                        {
                            case 1:
                                // Goes through the Bauart setter, which also recomputes DoorSystem
                                // when the text changes.
                                this.Bauart = attr.GetValue<string>();
                                break;

                            case 2:
                                // The byte is cast directly without checking that it names a
                                // StatusTuer member. Such a value is stored as is, and
                                // StatusTuer2String shows it as "--".
                                this.StatusLinks = (StatusTuer)attr.GetValue<byte>();
                                break;

                            case 3:
                                this.StatusRechts = (StatusTuer)attr.GetValue<byte>();
                                break;

                            case 4:
                                // Flags such as this one are read as bool and need no cast.
                                this.TraktionsSperre = attr.GetValue<bool>();
                                break;

                            case 5:
                                // Like the other enum IDs, the byte is cast without a range check.
                                this.Seitenwahlschalter = (StatusSeitenwahlschalter)attr.GetValue<byte>();
                                break;

                            case 6:
                                this.LMLinks = attr.GetValue<bool>();
                                break;

                            case 7:
                                this.LMRechts = attr.GetValue<bool>();
                                break;

                            case 8:
                                // The StatusMelder values for IDs 8, 9, 11, 13, 16 and 17 all come
                                // from a byte cast.
                                this.MelderLinks = (StatusMelder)attr.GetValue<byte>();
                                break;

                            case 9:
                                this.MelderRechts = (StatusMelder)attr.GetValue<byte>();
                                break;

                            case 10:
                                this.LMSchliessen = attr.GetValue<bool>();
                                break;

                            case 11:
                                this.MelderSchliessen = (StatusMelder)attr.GetValue<byte>();
                                break;

                            case 12:
                                this.LMLinksRechts = attr.GetValue<bool>();
                                break;

                            case 13:
                                this.MelderLinksRechts = (StatusMelder)attr.GetValue<byte>();
                                break;

                            case 14:
                                this.CommonOpenLeft = attr.GetValue<bool>();
                                break;

                            case 15:
                                this.CommonOpenRight = attr.GetValue<bool>();
                                break;

                            case 16:
                                this.MelderCommonOpenLeft = (StatusMelder)attr.GetValue<byte>();
                                break;

                            case 17:
                                this.MelderCommonOpenRight = (StatusMelder)attr.GetValue<byte>();
                                break;

                            case 18:
                                this.LMGreenLoop = attr.GetValue<bool>();
                                break;

                            // The case list jumps from 18 to 20.
                            case 20:
                                this.DoorsUnsafe = attr.GetValue<bool>();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Belegt <see cref="DoorSystem"/> abhängig von der Bauart des Zuges.
        /// </summary>
        private void SetDoorSystem()
        {
            // Starts at 0 so that empty or unknown type text resets DoorSystem instead of keeping
            // the previous system.
            DoorSystem x = 0;

            // Null or empty text yields 0 without a warning.
            if (!string.IsNullOrEmpty(this._bauart))
            {
                // Trim removes only leading and trailing white space, so the inner space in "UIC
                // WTB" must match exactly.
                var s = this._bauart.StripPrefix("Türsystem").Trim();

                // Matching is exact and case-sensitive. For example, a remainder of "TB5" gives
                // DoorSystem.Tb5, while "tb5" or "TB 5" falls through to 0.
                x = s switch
                {
                    "SAT" => DoorSystem.Sat,
                    "TB0" => DoorSystem.Tb0,
                    "TB5" => DoorSystem.Tb5,
                    "SST" => DoorSystem.Sst,
                    "TAV" => DoorSystem.Tav,
                    "UIC WTB" => DoorSystem.UicWtb,
                    "S-Bahn" => DoorSystem.SBahn,
                    _ => 0
                };

                // The warning logs the untrimmed original text, so the unrecognised value appears
                // in the log as it was received.
                if (x == 0)
                {
                    Log.WarnFormat("unkown door system: {0}", this._bauart);
                }
            }

            // Assigned through the property, so a DoorSystem notification is raised only when the
            // derived result differs from the current one.
            this.DoorSystem = x;
        }

        /// <summary>
        /// Bauart
        /// </summary>
        private string _bauart;

        /// <summary>
        /// Art des Türsystems
        /// </summary>
        private DoorSystem _doorSystem;

        /// <summary>
        /// Sperre der Zugtechnik bei noch offenen Türen
        /// </summary>
        private bool _traktionsSperre;

        /// <summary>
        /// Stellung des Türenwahlschalters
        /// </summary>
        private StatusSeitenwahlschalter _seitenwahlschalter;

        /// <summary>
        /// Leuchtmelder linke Türen öffnen
        /// </summary>
        private bool _lmLinks;

        /// <summary>
        /// Leuchtmelder rechte Türen öffnen
        /// </summary>
        private bool _lmRechts;

        /// <summary>
        /// Melder linke Tür
        /// </summary>
        private StatusMelder _melderLinks = StatusMelder.Aus;

        /// <summary>
        /// Melder rechte Tür
        /// </summary>
        private StatusMelder _melderRechts = StatusMelder.Aus;

        /// <summary>
        /// Leuchtmelder Türen schließen
        /// </summary>
        private bool _lmSchliessen;

        /// <summary>
        /// Melder Türen schließen
        /// </summary>
        private StatusMelder _melderSchliessen = StatusMelder.Aus;

        /// <summary>
        /// Leuchtmelder Seitenwahl
        /// </summary>
        private bool _lmLinksRechts;

        /// <summary>
        /// Melder Seitenwahl Links bzw. Rechts
        /// </summary>
        private StatusMelder _melderLinksRechts = StatusMelder.Aus;

        /// <summary>
        /// Türfahrgestelle sind freigegeben (linke Seite)
        /// </summary>
        private bool _commonOpenLeft;

        /// <summary>
        /// Türfahrgestelle sind freigegeben (rechte Seite)
        /// </summary>
        private bool _commonOpenRight;

        /// <summary>
        /// Allgemeiner Türstatus (linke Seite)
        /// </summary>
        private StatusMelder _melderCommonOpenLeft = StatusMelder.Aus;

        /// <summary>
        /// Allgemeiner Türstatus (rechte Seite)
        /// </summary>
        private StatusMelder _melderCommonOpenRight = StatusMelder.Aus;

        /// <summary>
        /// VA ist im grünen Bereich
        /// </summary>
        private bool _lmGreenLoop;

        /// <summary>
        /// Türen sind unsicher
        /// </summary>
        private bool _doorsUnsafe;

        /// <summary>
        /// Protokollierung
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
