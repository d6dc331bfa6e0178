namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// A node or an attribute of a message.
    /// </summary>
    public interface IZusiRemoteControlItem
    {
        int ID { get; }

        /// <summary>
        /// The path of IDs from the message's root node down to this item.
        /// </summary>
        ZusiRemoteID UniqueID { get; }

        IEnumerable<IZusiRemoteControlItem> Children { get; }
    }

    /// <summary>
    /// What nodes and attributes share: their ID and their place below a parent node.
    /// </summary>
    public abstract class ZusiRemoteControlItem : IZusiRemoteControlItem
    {
        protected ZusiRemoteControlItem(int id)
        {
            ID = id;
        }

        public int ID { get; }

        internal ZusiRemoteControlNode? Parent { get; set; }

        public ZusiRemoteID UniqueID => Parent?.UniqueID.Append(ID) ?? new ZusiRemoteID(ID);

        public abstract IEnumerable<IZusiRemoteControlItem> Children { get; }
    }
}
