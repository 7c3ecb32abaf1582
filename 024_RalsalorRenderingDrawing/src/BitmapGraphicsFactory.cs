using System;
using System.Drawing;
using System.Drawing.Imaging;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Rendering.Drawing
{
    /// <summary>
    /// Creates 32 bpp ARGB bitmaps as canvases and GDI+ graphics wrappers drawing onto them.
    /// </summary>
    public class BitmapGraphicsFactory : IGraphicsFactory<Bitmap>
    {
        private readonly IRalsalorFontFamilyProvider _ralsalorFontFamilyProvider;

        public BitmapGraphicsFactory(IRalsalorFontFamilyProvider ralsalorFontFamilyProvider)
        {
            _ralsalorFontFamilyProvider = ralsalorFontFamilyProvider;
        }

        public IGraphicsWrapper CreateGraphicsForMeasurement(float dpi)
        {
            // Measuring needs only a graphics at the given dpi, so a single-pixel canvas serves.
            return CreateGraphics(CreateCanvas(1, 1, dpi));
        }

        /// <summary>
        /// Width and height are in pixels, rounded up; the canvas starts fully transparent.
        /// </summary>
        public Bitmap CreateCanvas(float width, float height, float dpi)
        {
            var bitmap = new Bitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height), PixelFormat.Format32bppArgb);
            bitmap.SetResolution(dpi, dpi);
            return bitmap;
        }

        public IGraphicsWrapper CreateGraphics(Bitmap source)
        {
            return new DrawingGraphicsWrapper(Graphics.FromImage(source), _ralsalorFontFamilyProvider);
        }
    }
}
