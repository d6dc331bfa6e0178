using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib.ATC
{
    /// <summary>
    /// ETCS-Funktionsprüfung, updated in place inside the ETCS running data.
    /// </summary>
    public class AtcETCSFunctionCheck : ZusiRemoteObject
    {
        public AtcETCSFunctionCheck() : base() { }
        internal AtcETCSFunctionCheck(ZusiRemoteControlNode node) : base([node]) { }

        /// <summary>
        /// Takes over the received items of a source of the same type.
        /// </summary>
        public override void Update(IUpdateable source)
        {
            if (source is AtcETCSFunctionCheck data)
            {
                this._receivedData.Clear();
                this._receivedData.AddRange(data._receivedData);
            }
        }
    }
}
