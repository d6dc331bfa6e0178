namespace DDSLib.WPF
{
    public partial class DDSImage
    {
        /// <summary>
        /// Takes over the original's image, source URI and pixel buffer.
        /// </summary>
        private void CopyCore(DDSImage original, bool useCurrentValue, bool willBeFrozen)
        {
            _image = original._image;
            _uriSource = original._uriSource;
            _buffer = original._buffer;
        }
    }
}
