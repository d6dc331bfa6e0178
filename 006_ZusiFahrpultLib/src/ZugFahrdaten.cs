using System.Collections.ObjectModel;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Zugdaten.
    /// </summary>
    public sealed class ZugFahrdaten : ZusiRemoteObject
    {
        /// <summary>
        /// Erstellt eine leere Instanz.
        /// </summary>
        public ZugFahrdaten()
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Erstellt eine Instanz für angegebenen Quelldaten.
        /// </summary>
        /// <param name="node">Knoten</param>
        internal ZugFahrdaten(ZusiRemoteControlNode node) : base([node])
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Die einzelnen Fahrzeuge
        /// </summary>
        public ObservableCollection<FahrzeugFahrdaten> Fahrzeuge => this._fahrzeuge;

        /// <summary>
        /// Liste der Fahrzeuge
        /// </summary>
        private readonly ObservableCollection<FahrzeugFahrdaten> _fahrzeuge = [];

        /// <summary>
        /// Überträgt die komprimierten Daten aus anderen Datenobjekten.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        public override void Update(IUpdateable source)
        {
            if (source is ZugFahrdaten upSource)
            {
                // The vehicle list is recreated on every update; a panel holding a vehicle object
                // keeps a stale instance that receives no further updates.
                this._fahrzeuge.Clear();

                foreach (var item in upSource._receivedData)
                {
                    if (item is ZusiRemoteControlNode node)
                    {
                        // Each child node with ID 1 becomes one vehicle in the order they appear
                        // in the stream.
                        switch (node.ID)
                        {
                            case 1:
                                this._fahrzeuge.Add(CreateFromSource<FahrzeugFahrdaten>(node));
                                break;
                        }
                    }
                }
            }
        }
    }
}
