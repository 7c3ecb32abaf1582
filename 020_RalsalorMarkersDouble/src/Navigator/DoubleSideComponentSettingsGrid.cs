/*
 * Holds a grid layout with separate front and back sides. The base grid keeps the front, and the
 * back is kept here as counts plus per-part size lists. A side is given either as counts, with
 * sizes derived from them, or as explicit size collections, whose lengths become the counts.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Common.Models;

namespace Ralsalor.Markers.Double.Navigator
{
    public class DoubleSideComponentSettingsGrid : SingleSideComponentSettingsGrid, IDoubleSidedComponentSettingsGrid
    {
        private readonly int backRows;
        private readonly int backColumns;

        private readonly IList<decimal> backRowsArray;
        private readonly IList<decimal> backColumnsArray;

        public DoubleSideComponentSettingsGrid(int rows, int columns, int backRows, int backColumns)
            : base(rows, columns)
        {
            this.backRows = backRows;
            this.backColumns = backColumns;

            // Back sizes come from the base class helper, so both back lists follow whatever split
            // it applies to a count.
            this.backRowsArray = SingleSideComponentSettingsGrid.SplitToParts(backRows);
            this.backColumnsArray = SingleSideComponentSettingsGrid.SplitToParts(backColumns);
        }

        public DoubleSideComponentSettingsGrid(
            ICollection<decimal> rows,
            ICollection<decimal> columns,
            ICollection<decimal> backRows,
            ICollection<decimal> backColumns)
            : base(rows, columns)
        {
            this.backRows = backRows.Count;
            this.backColumns = backColumns.Count;

            // Copied into new lists, so later changes to the caller's collections do not reach
            // this grid; the counts above match the list lengths at construction.
            this.backRowsArray = new List<decimal>(backRows);
            this.backColumnsArray = new List<decimal>(backColumns);
        }

        public int BackRows
        {
            get { return backRows; }
        }

        public int BackColumns
        {
            get { return backColumns; }
        }

        public IList<decimal> BackRowsArray
        {
            get { return backRowsArray; }
        }

        public IList<decimal> BackColumnsArray
        {
            get { return backColumnsArray; }
        }
    }
}
