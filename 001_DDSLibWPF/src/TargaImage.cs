/*
 * Exposes a Targa image decoded by the Pfim library as a WPF BitmapSource, always reporting Bgra32
 * pixels at 96 DPI. A decoded IImage is either passed in directly or loaded from the file named by
 * UriSource, and in both cases ConvertToBgra32 turns it into the 4-byte-per-pixel _buffer. The
 * CopyPixels overrides serve WPF by copying rectangles of rows from that buffer into the caller's
 * array. UriSource can only be set between BeginInit and EndInit. The four Freezable clone
 * overrides pass the source instance to CopyCore with different flag pairs.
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
    /// Targa image from Pfim package
    /// </summary>
    public partial class TargaImage : BitmapSource, ISupportInitialize
    {
        #region Data members

        /// <summary>
        /// True outside BeginInit/EndInit; while true, assignments to UriSource have no effect.
        /// </summary>
        private bool _readonly = true;

        /// <summary>
        /// Source of the width, height, bit depth and raw bytes used by the conversion.
        /// </summary>
        private IImage _image;
        private Uri _uriSource;
        /// <summary>
        /// Converted pixels, row after row, PixelWidth * 4 bytes per row with no padding, as
        /// CopyPixelData expects.
        /// </summary>
        private byte[] _buffer;

        #endregion

        #region Public properties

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
        /// Not used for Targa
        /// </summary>
        public override BitmapPalette Palette => base.Palette;

        /// <summary>
        /// The Targa file path
        /// </summary>
        public Uri UriSource
        {
            get => _uriSource;
            set
            {
                // A value set before BeginInit or after EndInit is ignored without any error.
                if (!_readonly)
                {
                    _uriSource = value;
                    // The file is read and converted inside the setter, so load and format errors
                    // surface here.
                    LoadImage();
                }
            }
        }

        public override event EventHandler<ExceptionEventArgs> DecodeFailed;

        #endregion

        #region Public static methods

        public static bool IsTargaImage(string filename)
        {
            // Only the extension is checked, compared in lower case, so "IMG.TGA" matches; the
            // file itself is never opened.
            string extension = Path.GetExtension(filename).ToLower();
            return extension == ".tga" || extension == ".tpic";
        }

        #endregion

        #region Constructor(s)

        public TargaImage()
        {
            // Intentionally left blank.
        }
        public TargaImage(IImage image)
        {
            _image = image;

            BeginInit();
            ConvertToBgra32();
            EndInit();
        }
        public TargaImage(Uri uriSource)
        {
            // Without BeginInit the UriSource setter below would discard the value.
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

            // An empty rect selects the full image. Example: with PixelWidth 8, rect (2, 1, 4, 3)
            // copies rows 1 to 3, 16 bytes each, starting at source bytes (1*8+2)*4 = 40, 72 and
            // 104, written to offset, offset + stride and offset + 2 * stride.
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
            // Cloning gets its blank target from here through the runtime type's public
            // parameterless constructor; the new object holds no image until the copy steps run.
            return Activator.CreateInstance(this.GetType()) as TargaImage;
        }

        protected sealed override void CloneCore(Freezable sourceFreezable)
        {
            base.CloneCore(sourceFreezable);
            var original = (TargaImage)sourceFreezable;

            // All four clone overrides call the base method first, then CopyCore with flags
            // (false, false), (true, false), (false, true) or (true, true), in the order they
            // appear.
            CopyCore(original, false, false);
        }

        protected sealed override void CloneCurrentValueCore(Freezable sourceFreezable)
        {
            base.CloneCurrentValueCore(sourceFreezable);
            var original = (TargaImage)sourceFreezable;

            CopyCore(original, true, false);
        }

        protected sealed override void GetAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetAsFrozenCore(sourceFreezable);
            var original = (TargaImage)sourceFreezable;

            CopyCore(original, false, true);
        }

        protected sealed override void GetCurrentValueAsFrozenCore(Freezable sourceFreezable)
        {
            base.GetCurrentValueAsFrozenCore(sourceFreezable);
            var original = (TargaImage)sourceFreezable;

            CopyCore(original, true, true);
        }

        #endregion

        #region Private methods

        private void LoadImage()
        {
            // LocalPath requires an absolute URI, such as a file URI or a rooted path.
            _image = Pfim.Pfim.FromFile(_uriSource.LocalPath);
            ConvertToBgra32();
        }

        private void ConvertToBgra32()
        {
            switch (_image.BitsPerPixel)
            {
                case 32:
                    // No copy is made; _buffer refers to the same array as the image's Data.
                    _buffer = _image.Data;
                    break;

                case 24:
                    _buffer = new byte[this.PixelWidth * this.PixelHeight * 4];
                    // Each 3-byte pixel at j is copied to 4-byte slot k and its fourth byte set to
                    // 255, so the output is fully opaque. Example: 9 data bytes give pixelCount 3
                    // and write slots 0, 4 and 8 of a 12-byte buffer.
                    for (int pixelCount = _image.Data.Length / 3, i = 0, j = 0, k = 0; i < pixelCount; ++i, j += 3, k += 4)
                    {
                        Array.Copy(_image.Data, j, _buffer, k, 3);
                        _buffer[k + 3] = 0xff;
                    }
                    break;

                default:
                    // Bit depths other than 24 and 32 throw here, leaving _buffer unchanged.
                    throw new NotSupportedException($"{_image.BitsPerPixel} bits per pixel are not supported.");
            }
        }

        #endregion
    }
}
