/*
 * Represents a display document whose items are ZDLine objects, configured with "Line", a
 * "Railway" start element and ISO-8859-1 encoding. SaveAs always passes WriteFlags.CallSaveLate to
 * the base class.
 */
using ZusiKlassenLib.Common;
using ZusiDisplay.Common;


namespace ZusiDisplayLib;

[Serializable]
public class ZusiDisplayFile : ZusiDocument<ZDLine>
{
    public ZusiDisplayFile(string path) : base(null, path, null, "Line", Misc.ISO8859_1)
    {
        _startElement = "Railway";
    }

    public ZusiDisplayFile(ZusiDisplayFile source, ZDLine line) : base(source, line)
    {
        _startElement = "Railway";
        // The copy constructor sets the encoding again here because its base call takes no
        // encoding argument.
        _encoding     = Misc.ISO8859_1;
    }

    public override void SaveAs(string filename)
    {
        base.SaveAs(filename, WriteFlags.CallSaveLate);
    }
}
