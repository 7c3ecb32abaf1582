/*
 * Immutable rectangle of doubles given by origin and size, with right and bottom edges derived by
 * adding width and height to X and Y.
 */
namespace Ralsalor.Rendering.PdfSharpCore
{
    public struct Container
    {
        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }

        public double Right => X + Width;
        public double Bottom => Y + Height;

        public Container(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
