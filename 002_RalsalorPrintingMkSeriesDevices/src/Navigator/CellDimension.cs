/*
 * Holds one cell's size and offset as four settable integers behind ICellDimension; the
 * constructor takes them in width, height, top, left order.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class CellDimension : ICellDimension
    {
        public CellDimension(int width, int height, int top, int left)
        {
            Width = width;
            Height = height;
            Top = top;
            Left = left;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public int Top { get; set; }

        public int Left { get; set; }
    }
}
