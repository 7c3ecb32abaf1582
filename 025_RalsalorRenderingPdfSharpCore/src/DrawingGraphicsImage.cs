/*
 * Wraps a PDF image so drawing code can read its pixel width and height as floats and get the
 * image back.
 */
using PdfSharpCore.Drawing;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class DrawingGraphicsImage : IGraphicsImage<XImage>
    {
        private readonly XImage _bitmap;

        public DrawingGraphicsImage(XImage bitmap)
        {
            _bitmap = bitmap;
        }

        public XImage GetImage()
        {
            return _bitmap;
        }

        public float Width => _bitmap.PixelWidth;

        public float Height => _bitmap.PixelHeight;
    }
}
