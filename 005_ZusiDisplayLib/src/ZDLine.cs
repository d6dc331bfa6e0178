/*
 * Represents a Line element with three known attributes, stored in an array that runs parallel to
 * _knownAttribs, and with child Track elements held as ZDTrack objects parented to this line. One
 * constructor reads from XML and the other deep-copies another line's attributes and tracks.
 * Saving writes the attributes that are not empty and only the tracks whose IsNeeded is true; a
 * track is needed when one of its train groups is needed.
 */
using System.Xml;
using System.Xml.Linq;
using Solnetro;
using ZusiKlassenLib;
using ZusiKlassenLib.Common;

namespace ZusiDisplayLib;

[Serializable]
public class ZDLine : ZusiObject
{
    /// <summary>
    /// Index i holds the value of attribute _knownAttribs[i], and the properties use fixed indexes,
    /// so the two orders must match.
    /// </summary>
    private readonly string[]           _attribs = new string[_knownAttribs.Length];
    private readonly List<ZDTrack>      _tracks  = new List<ZDTrack>();
    private static readonly string[] _knownAttribs = ["Folder", "AnnounceBasicData", "AnnounceGenericGreetingsFile"];
    private static readonly string[] _knownElems   = ["Track"];

    public string Folder
    {
        get => _attribs[0];
        set => _attribs[0] = value;
    }

    public string AnnounceBasicData
    {
        get => _attribs[1];
        set => _attribs[1] = value;
    }

    public string AnnounceGenericGreetingsFile
    {
        get => _attribs[2];
        set => _attribs[2] = value;
    }

    public List<ZDTrack> Tracks => _tracks;

    
    public ZDLine(IZusiObjectParent parent, XElement x) : base(parent, x)
    {
        for (int i = 0; i < _knownAttribs.Length; ++i)
            _attribs[i] = x.GetAttrValue(_knownAttribs[i], null);

        foreach (XElement xTrack in x.Elements(_knownElems[0]))
            _tracks.Add(new ZDTrack(this, xTrack));
    }


    public ZDLine(IZusiObjectParent parent, ZDLine source) : base(parent, source)
    {
        Array.Copy(source._attribs, _attribs, _attribs.Length);
        // Each track is copied with this line as its new parent rather than being shared with the
        // source.
        source._tracks.ForEach(t => _tracks.Add(new ZDTrack(this, t)));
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
        // Tracks that contain no needed train group are left out of the output.
        _tracks.ForEach(t =>
        {
            if (t.IsNeeded)
                t.Save(writer);
        });
    }
}
