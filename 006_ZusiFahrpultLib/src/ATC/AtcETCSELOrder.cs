using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// ETCS-Ersatzauftrag (EL-Auftrag), updated in place inside the ETCS running data.
    /// </summary>
    public class AtcETCSELOrder : ZusiRemoteObject
    {
        public AtcETCSELOrder() : base() { }
        internal AtcETCSELOrder(ZusiRemoteControlNode node) : base([node]) { }

        /// <summary>
        /// Takes over the received items of a source of the same type.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSELOrder data)
            {
                this._receivedData.Clear();
                this._receivedData.AddRange(data._receivedData);
            }
        }
    }
}
