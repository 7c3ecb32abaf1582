/*
 * Mutable size and top-left position of one grid cell; the constructor takes width and height
 * before top and left.
 */
namespace Ralsalor.Common.Models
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
