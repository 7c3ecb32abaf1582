/*
 * A mutable integer rectangle for one barcode bar, changed in place by shifting, horizontal
 * scaling, height cutting and widening. Right and Bottom are recomputed from position and size on
 * each read, so they follow every change.
 */
namespace Ralsalor.Common.Models
{
    public class BarcodeRectangle
    {
        public BarcodeRectangle(int left, int top, int width, int height)
        {
            X = left;
            Y = top;
            Width = width;
            Height = height;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public int Left => X;
        public int Top => Y;

        public int Right => X + Width;
        public int Bottom => Y + Height;

        public void Translate(int x, int y)
        {
            X += x;
            Y += y;
        }

        /// <summary>
        /// Scales position and width together, so a bar at X 3 with Width 2 and scale 4 becomes X
        /// 12, Width 8, and the gaps between bars stay proportional.
        /// </summary>
        public void ScaleX(int scale)
        {
            X *= scale;
            Width *= scale;
        }

        public void CutHeightBy(int offset)
        {
            Height -= offset;
        }

        /// <summary>
        /// Increasing width of rectangle in 1 pixel
        /// </summary>
        public void ExpandHorizontallyByOne() => ExpandHorizontallyBy(1);

        /// <summary>
        /// Increasing width of rectangle on size
        /// </summary>
        /// <param name="size"></param>
        public void ExpandHorizontallyBy(int size) => Width += size;
    }
}
