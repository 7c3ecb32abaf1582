/*
 * Value type locating a cell by row, column and area; two positions are equal through IEquatable
 * only when all three values match.
 */
using System;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public struct GridPosition : IEquatable<GridPosition>
    {
        private readonly int _row;
        private readonly int _col;
        private readonly int _area;

        public int Row => _row;
        public int Col => _col;
        public int Area => _area;

        public GridPosition(int row, int col, int area)
        {
            _row = row;
            _col = col;
            _area = area;
        }

        public bool Equals(GridPosition other)
        {
            return Row == other.Row && Col == other.Col && Area == other.Area;
        }
    }
}
