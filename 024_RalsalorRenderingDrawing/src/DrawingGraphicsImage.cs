using System.Drawing;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Rendering.Drawing
{
    /// <summary>
    /// Wraps a GDI+ bitmap; Width and Height report pixel counts.
    /// </summary>
    public class DrawingGraphicsImage : IGraphicsImage<Bitmap>
    {
        private readonly Bitmap _bitmap;

        public DrawingGraphicsImage(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public Bitmap GetImage()
        {
            return _bitmap;
        }

        public float Width => _bitmap.Width;

        public float Height => _bitmap.Height;
    }
}
