/*
 * Represents a Trains group with eight attributes stored by position and child Train elements.
 * Four of the attributes have properties, and the rest are read and written back only through the
 * array. The group is needed when at least one of its trains is needed, and that decides whether
 * ZDTrack saves it. When saved, the group writes only its needed trains.
 */
using System.Xml;
using System.Xml.Linq;
using Solnetro;
using ZusiKlassenLib;
using ZusiKlassenLib.Common;

namespace ZusiDisplayLib;

[Serializable]
public class ZDTrains : ZusiObject
{
    private readonly string[] _attribs = new string[_knownAttribs.Length];
    private readonly List<ZDTrain> _trains = new List<ZDTrain>();
    /// <summary>
    /// The order of this list fixes the indexes used by the properties below.
    /// </summary>
    private static readonly string[] _knownAttribs = ["Timetable", "AnnounceTrainType", "AnnounceGreetings", "AnnounceNextStopFile",
            "AnnounceGongAlternativeFile", "AnnounceDestinationComplete", "AnnounceGongFile", "AnnounceExitRightFile"];
    private static readonly string[] _knownElems = ["Train"];


    public string Timetable
    {
        get => _attribs[0];
        set => _attribs[0] = value;
    }

    public string AnnounceTrainType
    {
        get => _attribs[1];
        set => _attribs[1] = value;
    }

    public string AnnounceGreetings
    {
        get => _attribs[2];
        set => _attribs[2] = value;
    }

    public string AnnounceNextStopFile
    {
        get => _attribs[3];
        set => _attribs[3] = value;
    }

    public bool IsNeeded => GetIsNeeded();

    public List<ZDTrain> Trains => _trains;


    public ZDTrains(IZusiObjectParent parent, XElement x) : base(parent, x)
    {
        for (int i = 0; i < _knownAttribs.Length; ++i)
            _attribs[i] = x.GetAttrValue(_knownAttribs[i], null);

        foreach (XElement xTrain in x.Elements(_knownElems[0]))
            _trains.Add(new ZDTrain(this, xTrain));
    }


    public ZDTrains(IZusiObjectParent parent, ZDTrains source) : base(parent, source)
    {
        Array.Copy(source._attribs, _attribs, _attribs.Length);
        // Trains are deep-copied with this group as their parent, and their IsNeeded flags reset
        // to false.
        source._trains.ForEach(t => _trains.Add(new ZDTrain(this, t)));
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
        _trains.ForEach(t =>
        {
            if (t.IsNeeded)
                t.Save(writer);
        });
    }

    /// <summary>
    /// An empty group, or one whose trains are all unflagged, is not needed.
    /// </summary>
    private bool GetIsNeeded() => _trains.Where(t => t.IsNeeded).Any();
}
