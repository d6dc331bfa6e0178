using ZusiFahrpultLib.ZusiRemote;

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Eine Tastaturbedienung: der empfangene Knoten mit seinem Inhalt.
    /// </summary>
    public class KeyboardCommand : ZusiRemoteControlNode, IOperation
    {
        /// <summary>
        /// Übernimmt die Kinder des empfangenen Knotens.
        /// </summary>
        /// <param name="node">Knoten</param>
        public KeyboardCommand(ZusiRemoteControlNode node) : base(node.ID)
        {
            foreach (var child in node.Children)
            {
                AddChild(child);
            }
        }
    }
}
