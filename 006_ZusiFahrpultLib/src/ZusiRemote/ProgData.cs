namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// A received program value with its ID.
    /// </summary>
    public class ProgIdValuePair
    {
        public int ID { get; }

        public object Value { get; }

        public ProgIdValuePair(int id, object value)
        {
            ID = id;
            Value = value;
        }

        public override string ToString() => $"{ID}={Value}";
    }

    /// <summary>
    /// Turns one program data message into id/value pairs, taken from the attributes of the
    /// message's first child node, read as float as FtdData reads its plain values.
    /// </summary>
    public sealed class ProgData
    {
        #region Properties
        public IEnumerable<ProgIdValuePair> Values { get => _values; }
        #endregion

        #region Variables
        private readonly List<ProgIdValuePair> _values = new();
        #endregion

        public ProgData(ZusiRemoteControlNode node)
        {
            if (node[0] is ZusiRemoteControlNode n)
            {
                foreach (var a in n.Children.OfType<ZusiRemoteControlCommonAttribute>())
                {
                    _values.Add(new ProgIdValuePair(a.ID, a.GetValue<float>()));
                }
            }
        }
    }
}
