/*
 * Names a grid cell by row, column and area; through IEquatable, two positions are equal only when
 * all three values match.
 */
using System;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public struct GridPosition : IEquatable<GridPosition>
    {
        public int Row { get; }

        public int Col { get; }

        public int Area { get; }

        public GridPosition(int row, int col, int area)
        {
            Row = row;
            Col = col;
            Area = area;
        }

        public bool Equals(GridPosition other)
        {
            return Row == other.Row && Col == other.Col && Area == other.Area;
        }
    }
}
