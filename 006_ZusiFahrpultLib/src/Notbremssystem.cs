using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Infopaket Notbremssystem
    /// </summary>
    public class Notbremssystem : ZusiRemoteObject
    {
        /// <summary>
        /// Erstellt eine leere Instanz.
        /// </summary>
        public Notbremssystem()
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Erstellt eine Instanz für die angegebenen Quelldaten.
        /// </summary>
        /// <param name="node">Knoten</param>
        internal Notbremssystem(ZusiRemoteControlNode node) : base([node])
        {
            // keine Aktivitäten
        }

        /// <summary>
        /// Übernimmt die empfangenen Daten aus anderen Datenobjekten.
        /// </summary>
        /// <param name="source">Informationsquelle</param>
        public override void Update(IUpdateable source)
        {
            if (source is Notbremssystem upSource)
            {
                this._receivedData.Clear();
                this._receivedData.AddRange(upSource._receivedData);
            }
        }
    }
}
