namespace DDSLib.Pfim
{
    /// <summary>
    /// Decodes DDS and Targa files through the Pfim package.
    /// </summary>
    public static class Pfimage
    {
        /// <summary>
        /// Decodes the file; the file type is taken from its extension or content.
        /// </summary>
        public static IImage FromFile(string path)
        {
            return global::Pfim.Pfim.FromFile(path);
        }
    }
}
