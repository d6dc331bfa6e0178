namespace ZusiKlassenLib.Common
{
    /// <summary>
    /// How a document is written.
    /// </summary>
    public enum WriteFlags
    {
        /// <summary>
        /// SaveDocument writes the whole tree.
        /// </summary>
        Default,
        /// <summary>
        /// The document's root element is written around what SaveDocument writes.
        /// </summary>
        CallSaveLate
    }
}
