using System.Xml;
using System.Xml.Linq;

namespace Solnetro
{
  public static class XmlEx
  {
    /// <summary>
    /// Gets the value of the attribute, or the default value when the element has none.
    /// </summary>
    public static string GetAttrValue(this XElement x, string name, string defaultValue)
    {
      var attr = x.Attribute(name);

      return (attr != null) ? attr.Value : defaultValue;
    }

    /// <summary>
    /// Writes the attribute only when the value is neither null nor empty.
    /// </summary>
    public static void WriteAttributeStringIfNotEmpty(this XmlWriter w, string name, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        w.WriteAttributeString(name, value);
      }
    }
  }
}
