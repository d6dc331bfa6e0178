/*
 * Wraps an image decoded by the Pfim library as a WPF BitmapSource whose pixels are always Bgra32
 * at 96 DPI. An image arrives either ready-made through the IImage constructor or from a file
 * through UriSource, which loads it with Pfim. Both paths end in ConvertToBgra32, which fills
 * _buffer. WPF reads pixels through the CopyPixels overrides, which copy rows out of _buffer.
 * UriSource only accepts a value between BeginInit and EndInit, and the Freezable clone overrides
 * create a new instance of the runtime type and hand the source to CopyCore.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace DDSLib.WPF
{
    /// <summary>
    /// DDS image from Pfim package
    /// </summary>
    public partial class DDSImage : BitmapSource, ISupportInitialize
    {
        /// <summary>
        /// Starts true, so UriSource ignores assignments unless BeginInit has been called and
        /// EndInit has not yet followed.
        /// </summary>
        private bool _readonly = true;

        /// <summary>
        /// Decoded image; PixelWidth, PixelHeight and the conversion all read from it.
        /// </summary>
        private IImage _image;
        private Uri _uriSource;
        /// <summary>
        /// Bgra32 pixels, 4 bytes per pixel, rows of PixelWidth pixels with no padding between
        /// them; CopyPixelData indexes it on that layout.
        /// </summary>
        private byte[] _buffer;

        /// <summary>
        /// Pixels are always in Bgra32 format
        /// </summary>
        public override PixelFormat Format => PixelFormats.Bgra32;

        /// <summary>
        /// Actual image width
        /// </summary>
        public override int PixelWidth => _image.Width;

        /// <summary>
        /// Actual image height
        /// </summary>
        public override int PixelHeight => _image.Height;

        /// <summary>
        /// Always 96 DPI
        /// </summary>
        public override double DpiX => 96.0;

        /// <summary>
        /// Always 96 DPI
        /// </summary>
        public override double DpiY => 96.0;

        /// <summary>
        /// Not used for DDS
        /// </summary>
        public override BitmapPalette Palette => base.Palette;

        /// <summary>
        /// The DDS file path
        /// </summary>
        public Uri UriSource
        {
            get => _uriSource;
            set
            {
                // Outside BeginInit/EndInit the new value is dropped silently and nothing is
                // loaded.
                if (!_readonly)
                {
                    _uriSource = value;
                    // Loading runs at once, so a bad path or an unsupported bit depth throws from
                    // this setter.
                    LoadImage();
                }
            }
        }

        public override event EventHandler<ExceptionEventArgs> DecodeFailed;

        public static bool IsDDSImage(string filename)
        {
            // If the file holds fewer than 4 bytes, the unread bytes stay zero and the check
            // returns false.
            byte[] bytes = new byte[4];
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                stream.Read(bytes, 0, 4);
                // BitConverter uses the machine's byte order; on little-endian hardware the first
                // four file bytes must form this value.
                return BitConverter.ToInt32(bytes, 0) == 0x20534444; // 'DDS '
            }
        }

        #region Constructor(s)

        public DDSImage()
        {
            // Intentionally left blank.
        }
        public DDSImage(IImage image)
        {
            _image = image;

            BeginInit();
            ConvertToBgra32();
            EndInit();
        }
        public DDSImage(Uri uriSource)
        {
            // BeginInit must come first, or the UriSource assignment below would be ignored.
            BeginInit();
            UriSource = uriSource;
            EndInit();
        }

        #endregion

        #region ISupportInitialize methods

        public void BeginInit()
        {
            _readonly = false;
        }

        public void EndInit()
        {
            _readonly = true;
        }

        #endregion

        #region CopyPixels methods

        public sealed override void CopyPixels(Array pixels, int stride, int offset)
        {
            CopyPixelData(Int32Rect.Empty, pixels, stride, offset);
        }

        public sealed override void CopyPixels(Int32Rect sourceRect, Array pixels, int stride, int offset)
        {
            CopyPixelData(sourceRect, pixels, stride, offset);
        }

        private void CopyPixelData(Int32Rect sourceRect, Array pixels, int stride, int offset)
        {
            Debug.WriteLineIf(offset != 0, $"Offset={offset}");

            // An empty rect means the whole image. Example: with PixelWidth 10, rect (1, 2, 3, 2)
            // copies rows 2 and 3, 12 bytes each: the first from source byte (2*10+1)*4 = 84 to
            // pixels[offset], the second from byte 124 to pixels[offset + stride].
            var rect = sourceRect.IsEmpty
                ? new Int32Rect(0, 0, this.PixelWidth, this.PixelHeight)
                : sourceRect;

            // Copies rows rect.Y up to rect.Y + rect.Height - 1, rect.Width * 4 bytes per row. A
            // source row starts at byte (row * PixelWidth + rect.X) * 4; the rows are written from
            // byte offset on, advanced by the caller's stride.
            for (int y = rect.Y + rect.Height, srcIndex = rect.Y, index = offset;
                srcIndex < y;
                ++srcIndex, index += stride)
            {
                Array.Copy(_buffer, (srcIndex * this.PixelWidth + rect.X) * 4, pixels, index, rect.Width * 4);
            }
        }

        #endregion

        #region Copy & Clone methods

        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning calls this to get the empty target, so a subclass needs a public
            // parameterless constructor; the new object starts with no image of its own.
            return Activator.CreateInstance(this.GetType()) as DDSImage;
        }

        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
            var original = (DDSImage)sourceFreezable;

            // Each of the four clone overrides runs the base copy first and then CopyCore,
            // differing only in the two flags: (false, false) here, (true, false) for the
            // current-value clone, (false, true) for the frozen copy and (true, true) for the
            // frozen current-value copy.
            CopyCore(original, false, false);
        }

        protected sealed override void CloneCurrentValueCore(Freezable sourceFreezable)
        {
            base.CloneCurrentValueCore(sourceFreezable);
            var original = (DDSImage)sourceFreezable;

            CopyCore(original, true, false);
        }

        protected sealed override void GetAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetAsFrozenCore(sourceFreezable);
            var original = (DDSImage)sourceFreezable;

            CopyCore(original, false, true);
        }

        protected sealed override void GetCurrentValueAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetCurrentValueAsFrozenCore(sourceFreezable);
            var original = (DDSImage)sourceFreezable;

            CopyCore(original, true, true);
        }

        #endregion

        #region Private methods

        private void LoadImage()
        {
            // LocalPath needs an absolute URI, such as a file URI or an absolute path.
            _image = Pfim.Pfim.FromFile(_uriSource.LocalPath);
            ConvertToBgra32();
        }

        private void ConvertToBgra32()
        {
            switch (_image.BitsPerPixel)
            {
                case 32:
                    // The buffer shares the image's Data array instead of copying it.
                    _buffer = _image.Data;
                    break;

                case 24:
                    _buffer = new byte[this.PixelWidth * this.PixelHeight * 4];
                    // Data is read as tightly packed 3-byte pixels, with pixelCount = Data.Length
                    // / 3. Example: a 2x1 image has 6 data bytes, so bytes 0-2 go to 0-2 and bytes
                    // 3-5 go to 4-6, while bytes 3 and 7 are set to 255 (opaque).
                    for (int pixelCount = _image.Data.Length / 3, i = 0, j = 0, k = 0; i < pixelCount; ++i, j += 3, k += 4)
                    {
                        Array.Copy(_image.Data, j, _buffer, k, 3);
                        _buffer[k + 3] = 0xff;
                    }
                    break;

                default:
                    // Any depth other than 24 or 32 bits stops the conversion here, and _buffer
                    // keeps its earlier value.
                    throw new NotSupportedException($"{_image.BitsPerPixel} bits per pixel are not supported.");
            }
        }

        #endregion
    }
}
