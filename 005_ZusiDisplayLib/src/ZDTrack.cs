/*
 * Represents a Track element holding Trains groups and Station entries, parsed from XML in that
 * order and deep-copied with this track as their parent. The track is needed when any of its
 * Trains groups is needed. Saving writes only the needed groups, followed by every station.
 */
using System.Xml;
using System.Xml.Linq;
using ZusiKlassenLib;
using ZusiKlassenLib.Common;

namespace ZusiDisplayLib;

[Serializable]
public class ZDTrack : ZusiObject
{
    public bool IsNeeded => GetIsNeeded();

    public List<ZDTrains> Trains => _trains;

    public List<ZDStation> Stations => _stations;

    private readonly List<ZDTrains> _trains = new List<ZDTrains>();
    private readonly List<ZDStation> _stations = new List<ZDStation>();
    private static readonly string[] _knownElems = ["Trains", "Station"];


    public ZDTrack(IZusiObjectParent parent, XElement x) : base(parent, x)
    {
        foreach (XElement xTrains in x.Elements(_knownElems[0]))
            _trains.Add(new ZDTrains(this, xTrains));

        foreach (XElement xStation in x.Elements(_knownElems[1]))
            _stations.Add(new ZDStation(this, xStation));
    }


    public ZDTrack(IZusiObjectParent parent, ZDTrack source) : base(parent, source)
    {
        source._trains.ForEach(t => _trains.Add(new ZDTrains(this, t)));
        source._stations.ForEach(s => _stations.Add(new ZDStation(this, s)));
    }

    protected override void SaveElements(XmlWriter writer)
    {
        base.SaveElements(writer);
        _trains.ForEach(t =>
        {
            if (t.IsNeeded)
                t.Save(writer);
        });
        _stations.ForEach(s => s.Save(writer));
    }

    /// <summary>
    /// Returns false for an empty list, so a track with no train groups is never saved by ZDLine.
    /// </summary>
    private bool GetIsNeeded() => _trains.Where(t => t.IsNeeded).Any();
}
