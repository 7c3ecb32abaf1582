/*
 * Holds one grid cell's size and position as four settable integers, the ICellDimension entries
 * that fill a marker grid's cell arrays.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Markers.Navigator
{
    public class CellDimension : ICellDimension
    {
        /// <summary>
        /// Arguments come in the order width, height, top, left.
        /// </summary>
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
