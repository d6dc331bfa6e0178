namespace DDSLib.WPF
{
    public partial class TargaImage
    {
        /// <summary>
        /// Takes over the original's image, source URI and pixel buffer.
        /// </summary>
        private void CopyCore(TargaImage original, bool useCurrentValue, bool willBeFrozen)
        {
            _image = original._image;
            _uriSource = original._uriSource;
            _buffer = original._buffer;
        }
    }
}
