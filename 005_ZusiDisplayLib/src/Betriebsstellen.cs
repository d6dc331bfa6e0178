/*
 * Loads a catalogue of operating points from an XML document keyed by name, and offers lookups by
 * name, abbreviation or timetable name, plus adding, removing and saving entries. ParseDocument
 * fills the private dictionary subclass from the AbbreviationList. Add and Remove go through that
 * subclass and copy its Dirty flag into _dirty, which GetDirty reports to the base document class.
 * SaveDocument writes every entry back and clears _dirty. Names is a sorted snapshot of the keys,
 * rebuilt by SetNames after loading and after each Add or Remove that leaves the catalogue dirty.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Linq;
using log4net;
using Solnetro;
using StringExtensions = Solnetro.StringEx;
using ZusiKlassenLib;
using ZusiKlassenLib.Common;


namespace ZusiDisplayLib;

public class Betriebsstellen : ZusiDocumentBase
{
    /// <summary>
    /// Returned by GetBetriebsstelleFromAbbreviation when no entry matches, and recognised in any
    /// letter case by IsUnknownStation.
    /// </summary>
    public static readonly string Unknown = "(unbekannt)";

    private static readonly ILog _log = LogManager.GetLogger(typeof(Betriebsstellen));

    /// <summary>
    /// GetCataloguePath resolves this against the data path first and then the install path.
    /// </summary>
    private const string _RelativePath = @"Timetables\Deutschland\Infrastrukturdaten\ZusiDisplay\Betriebsstellen.zda";
    private readonly      BetriebsstellenCatalogue _catalogue = new BetriebsstellenCatalogue();
    private               bool _dirty;

    /// <summary>
    /// Stays null until ParseDocument, or an Add or Remove that leaves the catalogue dirty, calls
    /// SetNames.
    /// </summary>
    private List<string> _names;

    public List<string> Names => _names;


    public Betriebsstellen() : this(GetCataloguePath())
    {
    }

    public Betriebsstellen(string filename) : base(filename, WriteFlags.Default)
    {
    }


    /// <summary>
    /// This calls the catalogue overload that takes a Betriebsstelle, which uses Dictionary.Add.
    /// That call throws if the exact name is already a key, while a name that differs only in case
    /// is stored as a second key.
    /// </summary>
    public Betriebsstelle Add(string name, string abbr, string fplName = null)
    {
        Betriebsstelle bst = new Betriebsstelle(name, abbr, fplName);

        _catalogue.Add(name, bst);

        // The assignment and the test happen in one step: _dirty takes the catalogue flag, and the
        // sorted names are rebuilt only when that flag is set.
        if (_dirty = _catalogue.Dirty)
            SetNames();

        return bst;
    }

    public void AddFplNameForBetriebsstelle(string bst, string fplName)
    {
        // The lookup ignores case, and GetKey then maps the given spelling to the stored key
        // because the indexer is case-sensitive; for example "nord" reaches the key "Nord". Names
        // that are not found are ignored.
        if (_catalogue.ContainsKey(bst, true))
        {
            _catalogue[_catalogue.GetKey(bst)].FplName = fplName;
            _dirty = true;
        }
    }

    /// <summary>
    /// A null, empty or unknown name yields defaultValue, and IsUnknownStation treats the default
    /// "---" as unknown.
    /// </summary>
    public string GetAbbrForStationName(string stationName, string defaultValue = "---")
    {
        return !string.IsNullOrEmpty(stationName) && _catalogue.ContainsKey(stationName, true)
            ? _catalogue[_catalogue.GetKey(stationName)].Abbreviation
            : defaultValue;
    }

    public string GetBetriebsstelleFromAbbreviation(string abbr)
    {
        try
        {
            // First throws when nothing matches, and the catch turns that into Unknown; if several
            // entries share an abbreviation, the first one in dictionary order wins.
            var kvp = _catalogue.First(kvp => kvp.Value.Abbreviation == abbr);
            return kvp.Key;
        }
        catch
        {
            return Unknown;
        }
    }

    /// <summary>
    /// Tries three lookups in order: the name ignoring case, then an exact match on FplName, then
    /// the name after StripPostfix("Hp"). Returns null if all three fail or the trimmed input is
    /// empty.
    /// </summary>
    public Betriebsstelle GetBetriebsstelleFromTimeTableName(string fplName)
    {
        string fpln = fplName.Trim();

        if (!string.IsNullOrEmpty(fpln))
        {
            if (_catalogue.ContainsKey(fpln, true))
                return _catalogue[_catalogue.GetKey(fpln)];

            try
            {
                var kvp = _catalogue.FirstOrDefault(kvp => kvp.Value.FplName == fpln);
                // FirstOrDefault returns a default pair with a null key and value when nothing
                // matches, and comparing against default detects that case.
                if (!EqualityComparer<KeyValuePair<string, Betriebsstelle>>.Default.Equals(kvp, default))
                    return kvp.Value;
            }
            catch
            {
            }

            string fplNameWithoutHp = fpln.StripPostfix("Hp");
            if (_catalogue.ContainsKey(fplNameWithoutHp, true))
                return _catalogue[_catalogue.GetKey(fplNameWithoutHp)];
        }

        return null;
    }

    /// <summary>
    /// This resolves to the catalogue's ContainsValue(string) overload, so it compares
    /// abbreviations exactly and does not compare Betriebsstelle objects.
    /// </summary>
    public bool HasAbbreviation(string abbr) => _catalogue.ContainsValue(abbr);

    public bool IsKnownStationName(string stationName)
    {
        // Unlike most lookups here, this one is case-sensitive.
        return !string.IsNullOrEmpty(stationName) && _catalogue.ContainsKey(stationName);
    }

    public static bool IsUnknownStation(string stationName)
    {
        // Static, so callers can test any string: null or empty, the "---" default of
        // GetAbbrForStationName, or Unknown in any letter case.
        return string.IsNullOrEmpty(stationName) || stationName == "---" ||
               string.Compare(stationName, Unknown, true) == 0;
    }

    /// <summary>
    /// Returns false when no key matches even ignoring case; otherwise it removes the key as
    /// stored.
    /// </summary>
    public bool Remove(string bst)
    {
        if (_catalogue.ContainsKey(bst, true))
        {
            _catalogue.Remove(_catalogue.GetKey(bst));

            if (_dirty = _catalogue.Dirty)
                SetNames();

            return true;
        }

        return false;
    }

    protected override void ParseDocument(XDocument doc)
    {
        XElement xAbbrList = doc.Root.Element("AbbreviationList");

        foreach (XElement xAbbr in xAbbrList.Elements("Abbreviation"))
        {
            Betriebsstelle bst = new Betriebsstelle(xAbbr);

            if (!bst.IsEmpty)
            {
                // For a name that repeats in exactly the same case, the first entry is kept and
                // the later one is logged and dropped. Assigning through the indexer bypasses the
                // catalogue's Add, so loading does not set its Dirty flag.
                if (_catalogue.ContainsKey(bst.Name))
                {
                    _log.WarnFormat("duplicated entry in Betriebsstellen: key='{0}', old value='{1}', new value='{2}",
                                    bst.Name, _catalogue[bst.Name], bst.Abbreviation);
                }
                else
                    _catalogue[bst.Name] = bst;
            }
        }

        SetNames();
    }

    protected override bool GetDirty() => _dirty;

    /// <summary>
    /// Writes a Railway element containing an AbbreviationList with one Abbreviation element per
    /// entry, in dictionary enumeration order; each entry's Write also clears that entry's own
    /// dirty flag.
    /// </summary>
    protected override void SaveDocument(XmlWriter writer)
    {
        writer.WriteStartElement("Railway");
        writer.WriteStartElement("AbbreviationList");

        foreach (var bst in _catalogue)
            bst.Value.Write(writer);

        writer.WriteEndElement();
        writer.WriteEndElement();

        _dirty = false;
    }

    private static string GetCataloguePath()
    {
        // GetAbsolutePathOf takes the path type by ref. If the data path gives no result, the
        // install path is tried, and the result may still be null or empty if neither path works.
        var pathType = DataPathType.ZusiDatenPfad;
        var path     = Zusi.GetAbsolutePathOf(_RelativePath, ref pathType);

        if (string.IsNullOrEmpty(path))
        {
            pathType = DataPathType.ZusiInstallPfad;
            path     = Zusi.GetAbsolutePathOf(_RelativePath, ref pathType);
        }

        return path;
    }

    private void SetNames()
    {
        _names = _catalogue.Keys.ToList();
        _names.Sort();
    }


    /// <summary>
    /// A dictionary keyed by name with the default comparer, so keys are case-sensitive; the
    /// ignoreCase overloads add case-insensitive lookups by scanning Keys.
    /// </summary>
    private class BetriebsstellenCatalogue : Dictionary<string, Betriebsstelle>
    {
        private class CaseInsensitiveStringEqualityComparer : IEqualityComparer<string>
        {
            /// <summary>
            /// Two strings count as equal when the hashes of their lower-cased forms match, and two
            /// nulls count as equal.
            /// </summary>
            public bool Equals(string x, string y) => GetHashCode(x) == GetHashCode(y);

            public int GetHashCode(string obj) => obj is null ? 0 : obj.ToLower().GetHashCode();
        }


        public bool Dirty { get; set; }

        public void Add(string name, string abbr, string fplName)
        {
            // Adds only when neither the name, in any case, nor the abbreviation is already
            // present; otherwise it does nothing and leaves Dirty unchanged.
            if (!ContainsKey(name, true) && !ContainsValue(abbr))
            {
                Add(name, new Betriebsstelle(name, abbr, fplName));
                Dirty = true;
            }
        }

        public void Add(string name, Betriebsstelle bst)
        {
            base.Add(name, bst);
            Dirty = true;
        }

        public bool ContainsKey(string key, bool ignoreCase)
        {
            if (!ignoreCase)
                return base.ContainsKey(key);

            // A case-insensitive match scans every key linearly.
            return Keys.Contains(key, new CaseInsensitiveStringEqualityComparer());
        }

        /// <summary>
        /// The key as stored for a name in any case; the exact name when present.
        /// </summary>
        public string GetKey(string name)
        {
            // When no key matches, the given name is returned unchanged, which is why callers
            // check ContainsKey with ignoreCase first.
            return base.ContainsKey(name)
                ? name
                : Keys.FirstOrDefault(k => new CaseInsensitiveStringEqualityComparer().Equals(k, name)) ?? name;
        }

        public bool ContainsValue(string abbr)
        {
            // Compares abbreviations exactly, including letter case.
            return Values.FirstOrDefault(b => b.Abbreviation == abbr) != null;
        }

        /// <summary>
        /// Declared with new so that calls through the catalogue type set Dirty, even when the name
        /// was not present.
        /// </summary>
        public new void Remove(string name)
        {
            base.Remove(name);
            Dirty = true;
        }
    }
}
