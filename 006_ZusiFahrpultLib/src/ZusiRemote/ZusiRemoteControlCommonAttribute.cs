using System.Buffers.Binary;
using System.Text;

namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// An attribute of a message: an ID and its data, read as the type the caller asks for.
    /// </summary>
    public class ZusiRemoteControlCommonAttribute : ZusiRemoteControlItem
    {
        #region Properties
        public override IEnumerable<IZusiRemoteControlItem> Children => [];

        internal byte[] Data { get; }

        internal int Size => Data.Length;
        #endregion

        internal ZusiRemoteControlCommonAttribute(int id, byte[] data) : base(id)
        {
            Data = data;
        }

        /// <summary>
        /// The data as T, little-endian; strings are ISO-8859-1, bool? is 0 null, 1 false, 2 true.
        /// Throws ParserException (AttributeTypeMismatch) when the data has not the size of T.
        /// </summary>
        public T GetValue<T>()
        {
            var t = typeof(T);
            object? value;

            if (t == typeof(string))
                value = Encoding.Latin1.GetString(Data);
            else if (t == typeof(byte))
                value = Sized(1)[0];
            else if (t == typeof(bool))
                value = Sized(1)[0] != 0;
            else if (t == typeof(bool?))
                value = Sized(1)[0] switch { 0 => null, 1 => false, _ => true };
            else if (t == typeof(short))
                value = BinaryPrimitives.ReadInt16LittleEndian(Sized(2));
            else if (t == typeof(ushort))
                value = BinaryPrimitives.ReadUInt16LittleEndian(Sized(2));
            else if (t == typeof(int))
                value = BinaryPrimitives.ReadInt32LittleEndian(Sized(4));
            else if (t == typeof(uint))
                value = BinaryPrimitives.ReadUInt32LittleEndian(Sized(4));
            else if (t == typeof(float))
                value = BinaryPrimitives.ReadSingleLittleEndian(Sized(4));
            else if (t == typeof(double))
                value = BinaryPrimitives.ReadDoubleLittleEndian(Sized(8));
            else
                throw new ParserException(ParserError.AttributeTypeMismatch);

            return (T)value!;
        }

        private byte[] Sized(int size) => Data.Length == size ? Data : throw new ParserException(ParserError.AttributeTypeMismatch);
    }

    /// <summary>
    /// An attribute made to be sent: a number, byte or bool.
    /// </summary>
    public class ZusiRemoteControlAttribute<T> : ZusiRemoteControlCommonAttribute where T : struct
    {
        public ZusiRemoteControlAttribute(int id, T value) : base(id, ToBytes(value))
        {
        }

        private static byte[] ToBytes(T value) => value switch
        {
            bool b => [(byte)(b ? 1 : 0)],
            byte b => [b],
            short s => BitConverter.GetBytes(s),
            ushort u => BitConverter.GetBytes(u),
            int i => BitConverter.GetBytes(i),
            uint u => BitConverter.GetBytes(u),
            float f => BitConverter.GetBytes(f),
            double d => BitConverter.GetBytes(d),
            _ => throw new ParserException(ParserError.AttributeTypeMismatch),
        };
    }

    /// <summary>
    /// A string attribute made to be sent, in ISO-8859-1.
    /// </summary>
    public class ZusiRemoteControlAttributeString : ZusiRemoteControlCommonAttribute
    {
        public ZusiRemoteControlAttributeString(int id, string value) : base(id, Encoding.Latin1.GetBytes(value))
        {
        }
    }
}
