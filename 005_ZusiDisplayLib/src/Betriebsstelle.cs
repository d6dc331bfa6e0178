/*
 * Holds one operating point entry: a name, an abbreviation and an optional timetable name, read
 * from or written to an "Abbreviation" XML element whose text is the abbreviation and whose
 * attributes carry the two names. Each setter marks the object dirty and raises a property change
 * only when the value actually differs, and Write clears the dirty flag after writing.
 */
using System.Xml;
using System.Xml.Linq;
using Solnetro;

namespace ZusiDisplayLib;

public class Betriebsstelle : DirtyObjectBase
{
    private string _abbreviation;
    private string _fplName;
    private string _name;

    public string Abbreviation
    {
        get => _abbreviation;
        set
        {
            if (_abbreviation != value)
            {
                _abbreviation = value;
                IsDirty       = true;
                RaisePropertyChanged(nameof(Abbreviation));
            }
        }
    }

    public string FplName
    {
        get => _fplName;
        set
        {
            if (_fplName != value)
            {
                _fplName = value;
                IsDirty  = true;
                RaisePropertyChanged(nameof(FplName));
            }
        }
    }

    /// <summary>
    /// An entry missing either its name or its abbreviation counts as empty, and
    /// Betriebsstellen.ParseDocument skips such entries.
    /// </summary>
    public bool IsEmpty => string.IsNullOrEmpty(_name) || string.IsNullOrEmpty(_abbreviation);

    public string Name
    {
        get => _name;
        set
        {
            if (_name != value)
            {
                _name   = value;
                IsDirty = true;
                RaisePropertyChanged(nameof(Name));
            }
        }
    }

    /// <summary>
    /// Fields are set directly rather than through the setters, so building an entry raises no
    /// change notification; attributes that are absent come back as null.
    /// </summary>
    public Betriebsstelle(XElement x)
    {
        _abbreviation = x.Value;
        _fplName      = x.GetAttrValue("FplNameText", null);
        _name         = x.GetAttrValue("Name", null);
    }

    public Betriebsstelle(string name, string abbreviation, string fplName = null)
    {
        _abbreviation = abbreviation;
        _fplName      = fplName;
        _name         = name;
    }

    public void Write(XmlWriter writer)
    {
        writer.WriteStartElement("Abbreviation");
        writer.WriteAttributeString("Name", _name);

        // FplNameText is written only when it is set, so an entry without one reads back with a
        // null timetable name.
        if (!string.IsNullOrEmpty(_fplName))
            writer.WriteAttributeString("FplNameText", _fplName);

        writer.WriteValue(_abbreviation);
        writer.WriteEndElement();
        IsDirty = false;
    }

    /// <summary>
    /// Example: name "Nord", timetable name "Nord Hp", abbreviation "N" gives "Nord (Nord Hp) -&gt;
    /// N"; without a timetable name it gives "Nord -&gt; N".
    /// </summary>
    public override string ToString()
    {
        return string.IsNullOrEmpty(_fplName)
            ? $"{_name} -> {_abbreviation}"
            : $"{_name} ({_fplName}) -> {_abbreviation}";
    }
}
