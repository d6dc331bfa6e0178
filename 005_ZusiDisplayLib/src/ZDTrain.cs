/*
 * Represents a single Train element with eight known attributes stored by position. Seven of them
 * have properties, while AnnounceGreetingsType is only read and written through the array.
 * IsNeeded is neither read from XML nor copied, so it starts false. As a result, a train, and the
 * groups and tracks above it, are saved only after a caller sets IsNeeded.
 */
using System.Xml;
using System.Xml.Linq;
using Solnetro;
using ZusiKlassenLib;
using ZusiKlassenLib.Common;

namespace ZusiDisplayLib;

[Serializable]
public class ZDTrain : ZusiObject
{
    public bool IsNeeded { get; set; }

    public string Type
    {
        get => _attribs[0];
        set => _attribs[0] = value;
    }

    public string Number
    {
        get => _attribs[1];
        set => _attribs[1] = value;
    }

    public string TypeDisplay
    {
        get => _attribs[2];
        set => _attribs[2] = value;
    }

    public string AnnounceTrainType
    {
        get => _attribs[3];
        set => _attribs[3] = value;
    }

    public string Origin
    {
        get => _attribs[4];
        set => _attribs[4] = value;
    }

    public string Destination
    {
        get => _attribs[5];
        set => _attribs[5] = value;
    }

    public string AnnounceGreetings
    {
        get => _attribs[6];
        set => _attribs[6] = value;
    }

    private readonly string[] _attribs = new string[_knownAttribs.Length];
    /// <summary>
    /// Index i of _attribs holds attribute _knownAttribs[i], and the properties rely on these
    /// positions.
    /// </summary>
    private static readonly string[] _knownAttribs = ["Type", "Number", "TypeDisplay", "AnnounceTrainType", "Origin", "Destination",
            "AnnounceGreetings", "AnnounceGreetingsType"];


    public ZDTrain(IZusiObjectParent parent, XElement x) : base(parent, x)
    {
        for (int i = 0; i < _knownAttribs.Length; ++i)
            _attribs[i] = x.GetAttrValue(_knownAttribs[i], null);
    }


    /// <summary>
    /// Only the attributes are copied, so a copied train starts with IsNeeded false.
    /// </summary>
    public ZDTrain(IZusiObjectParent parent, ZDTrain source) : base(parent, source)
    {
        Array.Copy(source._attribs, _attribs, _attribs.Length);
    }

    protected override void SaveAttributes(XmlWriter writer)
    {
        base.SaveAttributes(writer);

        for (int i = 0; i < _knownAttribs.Length; ++i)
            writer.WriteAttributeStringIfNotEmpty(_knownAttribs[i], _attribs[i]);
    }
}
