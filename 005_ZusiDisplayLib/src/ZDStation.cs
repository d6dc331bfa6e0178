/*
 * Represents a Station element with five known attributes, stored by position to match
 * _knownAttribs, plus the element's text as Value. A station is either built from XML or copied
 * from another station. Saving writes the attributes that are not empty and then the text, and
 * leaves out any that are empty.
 */
using System.Xml;
using System.Xml.Linq;
using Solnetro;
using ZusiKlassenLib;
using ZusiKlassenLib.Common;

namespace ZusiDisplayLib;

[Serializable]
public class ZDStation : ZusiObject
{
    private readonly string[] _attribs   = new string[_knownAttribs.Length];
    private          string   _value;
    /// <summary>
    /// The properties use fixed positions in this list, for example Name at index 4, so reordering
    /// it would change which attribute each property reads.
    /// </summary>
    private static readonly string[] _knownAttribs = ["AnnounceExit", "AdditionalAnnounceTerminus", "FplNameText", "AdditionalAnnounce", "Name"];

    public string AnnounceExit
    {
        get => _attribs[0];
        set => _attribs[0] = value;
    }

    public string AdditionalAnnounceTerminus
    {
        get => _attribs[1];
        set => _attribs[1] = value;
    }

    public string FplNameText
    {
        get => _attribs[2];
        set => _attribs[2] = value;
    }

    public string AdditionalAnnounce
    {
        get => _attribs[3];
        set => _attribs[3] = value;
    }

    public string Name
    {
        get => _attribs[4];
        set => _attribs[4] = value;
    }

    public string Value
    {
        get => _value;
        set => _value = value;
    }


    public ZDStation(IZusiObjectParent parent, XElement x) : base(parent, x)
    {
        for (int i = 0; i < _knownAttribs.Length; ++i)
            _attribs[i] = x.GetAttrValue(_knownAttribs[i], null);

        // XElement.Value concatenates all descendant text, not only the text directly inside the
        // element.
        _value = x.Value;
    }


    public ZDStation(IZusiObjectParent parent, ZDStation source) : base(parent, source)
    {
        Array.Copy(source._attribs, _attribs, _attribs.Length);
        _value = source._value;
    }

    protected override void SaveAttributes(XmlWriter writer)
    {
        base.SaveAttributes(writer);

        for (int i = 0; i < _knownAttribs.Length; ++i)
            writer.WriteAttributeStringIfNotEmpty(_knownAttribs[i], _attribs[i]);
    }

    protected override void SaveElements(XmlWriter writer)
    {
        base.SaveElements(writer);
        // The text is written after the attributes, and an empty text is skipped so that no empty
        // text node is written.
        if (!string.IsNullOrEmpty(_value))
            writer.WriteValue(_value);
    }
}
