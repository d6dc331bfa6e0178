namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// A node of a message: an ID and its children, nodes and attributes, in the order received.
    /// </summary>
    public class ZusiRemoteControlNode : ZusiRemoteControlItem
    {
        #region Variables
        private readonly List<IZusiRemoteControlItem> _children = new();
        #endregion

        #region Properties
        public override IEnumerable<IZusiRemoteControlItem> Children => _children;

        public bool HasChildren => _children.Count > 0;

        /// <summary>
        /// The child at the index, or null when out of range.
        /// </summary>
        public IZusiRemoteControlItem? this[int index] => (index >= 0 && index < _children.Count) ? _children[index] : null;

        /// <summary>
        /// The item anywhere below this node whose UniqueID is the path given, or null.
        /// </summary>
        public IZusiRemoteControlItem? this[ZusiRemoteID uid]
        {
            get
            {
                foreach (var child in _children)
                {
                    if (child.UniqueID == uid)
                    {
                        return child;
                    }
                    if (child is ZusiRemoteControlNode node && node[uid] is { } found)
                    {
                        return found;
                    }
                }
                return null;
            }
        }
        #endregion

        public ZusiRemoteControlNode(int id) : base(id)
        {
        }

        /// <summary>
        /// Adds the item as the last child; this node becomes its parent.
        /// </summary>
        public void AddChild(IZusiRemoteControlItem item)
        {
            if (item is ZusiRemoteControlItem child)
            {
                child.Parent = this;
            }
            _children.Add(item);
        }

        protected void ClearChildren()
        {
            _children.Clear();
        }

        /// <summary>
        /// The value of the first attribute as int, widened from its size (1, 2 or 4 bytes).
        /// </summary>
        public int GetSimpleValue()
        {
            var attr = _children.OfType<ZusiRemoteControlCommonAttribute>().First();

            return attr.Size switch
            {
                1 => attr.GetValue<byte>(),
                2 => attr.GetValue<short>(),
                _ => attr.GetValue<int>(),
            };
        }

        #region Wire format
        private const uint _nodeStart = 0;
        private const uint _nodeEnd = 0xFFFFFFFF;

        /// <summary>
        /// Reads one message. Returns null when the stream ends before it starts.
        /// </summary>
        public static ZusiRemoteControlNode? ReadFrom(Stream stream)
        {
            var reader = new BinaryReader(stream, System.Text.Encoding.Latin1, true);
            uint start;

            try
            {
                start = reader.ReadUInt32();
            }
            catch (EndOfStreamException)
            {
                return null;
            }

            if (start != _nodeStart)
            {
                throw new ParserException(ParserError.InvalidLength);
            }

            try
            {
                return ReadNode(reader);
            }
            catch (EndOfStreamException)
            {
                throw new ParserException(ParserError.EndOfNodeExpected);
            }
        }

        private static ZusiRemoteControlNode ReadNode(BinaryReader reader)
        {
            var node = new ZusiRemoteControlNode(reader.ReadUInt16());

            for (var length = reader.ReadUInt32(); length != _nodeEnd; length = reader.ReadUInt32())
            {
                if (length == _nodeStart)
                {
                    node.AddChild(ReadNode(reader));
                }
                else if (length < 2)
                {
                    throw new ParserException(ParserError.InvalidLength);
                }
                else
                {
                    var id = reader.ReadUInt16();
                    var data = reader.ReadBytes((int)Math.Min(length - 2, int.MaxValue));
                    if (data.Length != length - 2)
                    {
                        throw new ParserException(ParserError.EndOfNodeExpected);
                    }
                    node.AddChild(new ZusiRemoteControlCommonAttribute(id, data));
                }
            }

            return node;
        }

        /// <summary>
        /// Writes this node and all below it.
        /// </summary>
        public void WriteTo(Stream stream)
        {
            using var writer = new BinaryWriter(stream, System.Text.Encoding.Latin1, true);
            Write(writer);
        }

        private void Write(BinaryWriter writer)
        {
            writer.Write(_nodeStart);
            writer.Write((ushort)ID);
            foreach (var child in _children)
            {
                switch (child)
                {
                    case ZusiRemoteControlNode node:
                        node.Write(writer);
                        break;
                    case ZusiRemoteControlCommonAttribute attr:
                        writer.Write((uint)(attr.Size + 2));
                        writer.Write((ushort)attr.ID);
                        writer.Write(attr.Data);
                        break;
                }
            }
            writer.Write(_nodeEnd);
        }
        #endregion
    }
}
