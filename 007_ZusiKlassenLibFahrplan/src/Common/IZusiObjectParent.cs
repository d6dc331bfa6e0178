namespace ZusiKlassenLib.Common
{
    /// <summary>
    /// What holds Zusi objects: a document or another object.
    /// </summary>
    public interface IZusiObjectParent
    {
    }
}
