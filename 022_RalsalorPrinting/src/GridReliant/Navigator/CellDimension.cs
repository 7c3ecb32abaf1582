/*
 * Holds one grid cell's integer size and position, filled from the constructor and kept in
 * settable properties so callers can read or adjust any of the four values later.
 */
namespace Ralsalor.Printing.GridReliant.Navigator

{
    using Ralsalor.Core.MarkerComponents;

    public class CellDimension : ICellDimension
    {
        public CellDimension(int width, int height, int top, int left)
        {
            this.Width = width;
            this.Height = height;
            this.Top = top;
            this.Left = left;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public int Top { get; set; }

        public int Left { get; set; }
    }
}
