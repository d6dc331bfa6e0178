namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// The path of IDs from a message's root node down to an item, e.g. (2, 10, 101).
    /// </summary>
    public sealed class ZusiRemoteID : IEquatable<ZusiRemoteID>
    {
        #region Variables
        private readonly int[] _ids;
        #endregion

        public ZusiRemoteID(params int[] ids)
        {
            _ids = ids;
        }

        /// <summary>
        /// This path with one more ID at its end.
        /// </summary>
        internal ZusiRemoteID Append(int id) => new([.. _ids, id]);

        public bool Equals(ZusiRemoteID? other) => other is not null && _ids.AsSpan().SequenceEqual(other._ids);

        public override bool Equals(object? obj) => Equals(obj as ZusiRemoteID);

        public override int GetHashCode()
        {
            var hash = new HashCode();
            foreach (var id in _ids)
            {
                hash.Add(id);
            }
            return hash.ToHashCode();
        }

        public static bool operator ==(ZusiRemoteID? a, ZusiRemoteID? b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ZusiRemoteID? a, ZusiRemoteID? b) => !(a == b);

        public override string ToString() => $"({string.Join(", ", _ids)})";
    }
}
