/*
 * Splits a raw string on a delimiter, '|' by default, into values that can be read, replaced in
 * place and enumerated. ToString joins the current values again through PathHelper.Explode, while
 * Raw keeps the text exactly as it was given. Reading an out-of-range index returns null and
 * writing to one is ignored, so Count never changes after construction. For example, "a|b||c"
 * gives four values, the third of them empty.
 */
namespace ZusiDisplayLib;

[Serializable]
public class MultiValueString : IEnumerable<string>
{
    private readonly char         _delimiter;
    private readonly string       _rawValue;
    private readonly List<string> _values = new List<string>();

    public char Delimiter => _delimiter;

    public string Raw  => _rawValue;

    public string this[int index]
    {
        get => index >= 0 && index < _values.Count ? _values[index] : null;
        set => SetValue(index, value);
    }

    public int Count => _values.Count;


    public MultiValueString(string rawValue, char delimiter = '|')
    {
        _rawValue = rawValue;
        _delimiter = delimiter;
        // Split requires rawValue to be non-null, and adjacent delimiters produce empty values.
        _values.AddRange(rawValue.Split(delimiter));
    }

    public override string ToString()
    {
        return Solnetro.PathHelper.Explode(_values.ToArray(), $"{_delimiter}", -1);
    }

    public static implicit operator String(MultiValueString mvs) => mvs.ToString();

    private void SetValue(int index, string value)
    {
        if (index >= 0 && index < _values.Count)
            _values[index] = value;
    }

    public IEnumerator<string> GetEnumerator() => _values.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _values.GetEnumerator();
}
