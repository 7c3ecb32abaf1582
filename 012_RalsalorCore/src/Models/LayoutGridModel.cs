/*
 * An immutable struct holding the row and column counts of a front grid, an optional back grid,
 * and a double-sided flag.
 */
namespace Ralsalor.Core.Models
{
    public struct LayoutGridModel
    {
        public int Rows { get; }
        public int Columns { get; }

        public int BackRows { get; }
        public int BackColumns { get; }

        public bool IsDoubleSide { get; }

        #region Constructors

        /// <summary>
        /// The two-argument form describes a single-sided layout whose back grid is zero by zero.
        /// </summary>
        public LayoutGridModel(int rows, int columns) : this(rows, columns, 0, 0, false)
        {
        }

        public LayoutGridModel(int rows, int columns, int backRows, int backColumns, bool isDoubleSide)
        {
            Rows = rows;
            Columns = columns;
            BackRows = backRows;
            BackColumns = backColumns;
            IsDoubleSide = isDoubleSide;
        }

        #endregion
    }
}
