using System.Text;

namespace Tests.ZusiFahrpultLib
{
  /// <summary>
  /// Builds messages by hand in the wire format: a node is uint32 0, uint16 ID, its children,
  /// uint32 0xFFFFFFFF; an attribute is uint32 length (2 + data), uint16 ID, the data.
  /// </summary>
  static class Wire
  {
    public static byte[] Node(int id, params byte[][] children) =>
      [.. BitConverter.GetBytes(0u), .. BitConverter.GetBytes((ushort)id), .. children.SelectMany(c => c), .. BitConverter.GetBytes(0xFFFFFFFFu)];

    public static byte[] Attr(int id, byte[] data) =>
      [.. BitConverter.GetBytes((uint)(data.Length + 2)), .. BitConverter.GetBytes((ushort)id), .. data];

    public static byte[] U8(int id, byte value) => Attr(id, [value]);
    public static byte[] U16(int id, ushort value) => Attr(id, BitConverter.GetBytes(value));
    public static byte[] I16(int id, short value) => Attr(id, BitConverter.GetBytes(value));
    public static byte[] F32(int id, float value) => Attr(id, BitConverter.GetBytes(value));
    public static byte[] F64(int id, double value) => Attr(id, BitConverter.GetBytes(value));
    public static byte[] Str(int id, string value) => Attr(id, Encoding.Latin1.GetBytes(value));
  }
}
