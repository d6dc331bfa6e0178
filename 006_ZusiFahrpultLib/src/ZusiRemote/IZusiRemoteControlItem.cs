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
}
