/*
 * Models a train protection (ATC) system read from Zusi remote control nodes, holding its type
 * name and four updateable parts: settings, running data, and the ZUB settings and running data.
 * The static Factory finds the type name in the nodes, maps it to a position in a fixed name list
 * and picks which class to build from that position. If no name is found, it reuses the last
 * position it resolved, which is kept in a static field shared by every Factory call. The
 * node-reading constructor fills only the parts whose IDs occur in the nodes. Update then merges a
 * freshly built object into an existing one, part by part.
 */
using Solnetro;
using System;
using System.Collections.Generic;
using System.Linq;
using ZusiFahrpultLib.ZusiRemote;
using log4net;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// Allgemeine Klasse für ATC-Objekte.
    /// </summary>
    public class AtcObject : ObservableObject, IAtc
    {
        #region IDs
        /// <summary>
        /// Only Factory reads _uidBauart; the node-reading constructor uses the other four IDs to
        /// pick out the entries for each part.
        /// </summary>
        private static readonly ZusiRemoteID _uidBauart = new ZusiRemoteID(2, 10, 101, 1);
        protected static readonly ZusiRemoteID _uidSettings = new ZusiRemoteID(2, 10, 101, 2);
        protected static readonly ZusiRemoteID _uidRunningData = new ZusiRemoteID(2, 10, 101, 3);
        protected static readonly ZusiRemoteID _uidZUBSettings = new ZusiRemoteID(2, 10, 101, 6);
        protected static readonly ZusiRemoteID _uidZUBRunningData = new ZusiRemoteID(2, 10, 101, 7);
        #endregion

        #region fields
        /// <summary>
        /// A name's position in this list is the index Factory switches on, so inserting or
        /// reordering entries changes which class is built; for example "ZBS" sits at 25 and yields
        /// AtcZBS.
        /// </summary>
        private static readonly List<string> _atcNames = new List<string>
        {
            "Indusi I54", // 0
            "Indusi I60", // 1 
            "Indusi I60DR", // 2
            "Indusi I60M", // 3
            "Indusi I60R", // 4
            "Indusi I60R + ZUB122", // 5
            "Indusi I60R + ZUB262", // 6
            "PZB90/I60R - V1.5", // 7
            "PZB90/I60R - V2.0", // 8
            "PZB90 I60/ER24 - V2.0", // 9
            "PZB90/I60R - V2.0 + ZUB112", // 10
            "PZB90/I60R - V2.0 + ZUB262", // 11
            "PZB90/I60R - V2.0 S-Bahn", // 12
            "PZB90/I60R - V2.0 CAN-Bus", // 13
            "EBICAB 500", // 14
            "PZ80", // 15
            "PZ80R", // 16
            "PZB60", // 17
            "LZB80/I80", // 18
            "LZB80 CIR-ELKE PZB90 V2.0", // 19
            "LZB80 CIR-ELKE PZB90 V2.0 + ZUB262", // 20
            "LZB80 CIR-ELKE S-Bahn PZB90 V2.0", // 21
            "EBICAB 2000", // 22
            "LZB80E", // 23
            "Fahrsperre", // 24
            "ZBS", // 25
            "ETCS", // 26
            "Alstom Atlas", // 27
            "Siemens Trainguard 100", // 28
            "Siemens Trainguard 200", // 29
            "Bombardier EBICAB20000", // 30
            "Thales AITrac", // 31
            "Stadler Guardia", // 32
            "Trainguard Basic Indusi", // 33
            "PZB90/I60R - V2.0 AVG", // 34
            "SCMT" // 35
        };
        private static readonly ILog _log = LogManager.GetLogger(typeof(AtcObject));
        /// <summary>
        /// -1 means no type has been resolved yet. Being static, the value carries over between
        /// separate Factory calls.
        /// </summary>
        private static int _lastSeenBauartIndex = -1;
        private string _bauart;
        protected IUpdateable _settings;
        protected IUpdateable _runningData;
        protected IUpdateable _zubSettings;
        protected IUpdateable _zubRunningData;
        #endregion

        #region constructors

        public AtcObject()
            : this(new AtcSettings(), new AtcRunningData())
        {
        }

        /// <summary>
        /// The ZUB parts always start as new empty objects here, whatever is passed in.
        /// </summary>
        public AtcObject(IUpdateable settings, IUpdateable runningData)
        {
            _settings = settings;
            _runningData = runningData;

            _zubSettings = new AtcZUBSettings();
            _zubRunningData = new AtcZUBRunningData();
        }

        /// <summary>
        /// Erstellt eine Fassung des ATC-Systems "bauart".
        /// </summary>
        /// <param name="bauart">Bauart des ATC-Systems.</param>
        protected AtcObject(string bauart)
            : this(new AtcSettings(), new AtcRunningData())
        {
            // This assigns the field directly, so no property change is raised during
            // construction.
            _bauart = bauart;
        }

        /// <summary>
        /// Konstruktor zum Auslesen aus XML-Knoten.
        /// </summary>
        /// <param name="bauart">Bauart des ATC-Systems.</param>
        /// <param name="nodes">Relevante XML-Knoten.</param>
        protected AtcObject(string bauart, IEnumerable<ZusiRemoteControlNode> nodes)
            : this(bauart)
        {
            // Each part is built only when at least one node carries its ID. Otherwise it keeps
            // the empty part that this(bauart) sets.
            var items = from n in nodes
                        where n[_uidSettings] != null
                        select n[_uidSettings];
            if (items != null && items.Any())
                _settings = new AtcSettings(items);

            items = from n in nodes
                    where n[_uidRunningData] != null
                    select n[_uidRunningData];
            if (items != null && items.Any())
                _runningData = new AtcRunningData(items);

            items = from n in nodes
                    where n[_uidZUBSettings] != null
                    select n[_uidZUBSettings];
            if (items != null && items.Any())
                _zubSettings = new AtcZUBSettings(items);

            items = from n in nodes
                    where n[_uidZUBRunningData] != null
                    select n[_uidZUBRunningData];
            if (items != null && items.Any())
                _zubRunningData = new AtcZUBRunningData(items);
        }
        #endregion
        #region properties

        public string Bauart
        {
            get
            {
                return _bauart;
            }
            private set
            {
                // The change notification fires only when the value really differs. The setter is
                // private, so after construction only Update changes the name.
                if (_bauart != value)
                {
                    _bauart = value;
                    RaisePropertyChanged("Bauart");
                }
            }
        }

        public IUpdateable Settings
        {
            get
            {
                return _settings;
            }
        }

        public IUpdateable RunningData
        {
            get
            {
                return _runningData;
            }
        }

        public IUpdateable ZUBSettings
        {
            get
            {
                return _zubSettings;
            }
        }

        public IUpdateable ZUBRunningData
        {
            get
            {
                return _zubRunningData;
            }
        }
        #endregion

        #region methods

        internal static AtcObject? Factory(IEnumerable<ZusiRemoteControlNode> nodes)
        {
            AtcObject? result = null;
            var index = -1;
            string? bauart = null;
            // Only the first node whose type entry is a common attribute counts; later nodes are
            // ignored.
            foreach (var node in nodes)
            {
                if (node[_uidBauart] is ZusiRemoteControlCommonAttribute a)
                {
                    bauart = a.GetValue<string>();
                    break;
                }
            }
            // A message without a name reuses the previous index. For example, after an "ETCS"
            // message, a nameless one gets index 26 again and builds an AtcETCS, but with a null
            // Bauart.
            if (string.IsNullOrEmpty(bauart))
                index = _lastSeenBauartIndex;
            else
                index = _atcNames.IndexOf(bauart);
            if (index == -1)
            {
                // Any unlisted name beginning with "ETCS" is treated as index 26 and becomes an
                // AtcETCS.
                if (bauart != null && bauart.StartsWith("ETCS"))
                    index = 26;
            }
            if (index >= 0)
            {
                // Only a resolved index is stored, so a failed lookup leaves the previous value in
                // place.
                _lastSeenBauartIndex = index;
                switch (index)
                {
                    case 24:
                        // Fahrsperre
                        result = new AtcFahrsperre(bauart, nodes);
                        break;
                    case 25:
                        // ZBS
                        result = new AtcZBS(bauart, nodes);
                        break;
                    // Indices 26 to 32 ("ETCS" through "Stadler Guardia") all build AtcETCS.
                    // Indices 0 to 23 and 33 to 35 fall to the default case and build the base
                    // class.
                    case >= 26 and <= 32:
                        // ETCS
                        result = new AtcETCS(bauart, nodes);
                        break;
                    default:
                        result = new AtcObject(bauart, nodes);
                        break;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(bauart))
                    _log.Warn("Unable to determine kind of atc, due to missing 'bauart'.");
                else
                    _log.WarnFormat("Unknown atc system: {0}", bauart);
            }
            // This is null when no type could be determined; the reason has been logged as a
            // warning.
            return result;
        }

        /// <summary>
        /// Sources that are not an AtcObject are ignored. An empty name in the source keeps the
        /// current Bauart, so objects built from nameless messages do not clear it. Each part then
        /// merges its counterpart through its own Update.
        /// </summary>
        public virtual void Update(IUpdateable source)
        {
            if (source is AtcObject o)
            {
                if (!string.IsNullOrEmpty(o._bauart))
                    Bauart = o._bauart;
                _settings.Update(o.Settings);
                _runningData.Update(o.RunningData);
                _zubSettings.Update(o.ZUBSettings);
                _zubRunningData.Update(o.ZUBRunningData);
            }
        }

        #endregion
    }
}
