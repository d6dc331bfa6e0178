using System.Collections.ObjectModel;
using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Infopaket Weichen
    /// </summary>
    public class Weichen : ZusiRemoteObject
    {
        /// <summary>
        /// Erstellt eine leere Instanz.
        /// </summary>
        public Weichen()
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Erstellt eine Instanz für die angegebenen Quelldaten.
        /// </summary>
        /// <param name="node">Knoten</param>
        internal Weichen(ZusiRemoteControlNode node) : base([node])
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Die einzelnen Weichen
        /// </summary>
        public ObservableCollection<Weiche> Items { get; } = [];

        /// <summary>
        /// Überträgt die komprimierten Daten aus anderen Datenobjekten.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        public override void Update(IUpdateable source)
        {
            if (source is Weichen upSource)
            {
                // The list is rebuilt from scratch on every update, so existing Weiche objects are
                // replaced and bindings to individual items do not survive.
                this.Items.Clear();

                foreach (var item in upSource._receivedData)
                {
                    if (item is ZusiRemoteControlNode node)
                    {
                        // Only child nodes with ID 1 become turnouts; attributes and other node
                        // IDs are ignored.
                        switch (node.ID)
                        {
                            case 1:
                                // Each item is raised as a Clear followed by one Add per turnout,
                                // so observers see the collection briefly empty.
                                this.Items.Add(CreateFromSource<Weiche>(node));
                                break;
                        }
                    }
                }
            }
        }
    }
}
