/*
 * Builds the row and column header models for a marker grid, and the grid margin from frame
 * settings. Each index pairs its decimal size with the matching grid dimension entry and the
 * shared resize callback. It is flagged removable by scanning the grid component settings for loci
 * shared with other rows or columns, and that scan runs again for every index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.MkSeriesDevices.Navigator;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class ComponentsToGridService : IComponentsToGridService
    {
        /// <summary>
        /// Returns one row per entry of rows, in the same order, and an empty list gives an empty
        /// array. RowsDimension is indexed by the same position, so it must be at least as long as
        /// rows.
        /// </summary>
        public IDynamicGridRow[] CalculateGridRows(IList<decimal> rows, IMarkerGridDimension markerGridDimension, IList<IComponentSettings> settings, System.Action<int, decimal> sizeManuallyChangedAction)
        {
            int count = rows.Count;

            IDynamicGridRow[] dynamicRows = new IDynamicGridRow[count];

            for (int r = 0; r < count; r++)
            {
                DynamicGridRow dynamicRow = new DynamicGridRow(r, markerGridDimension.RowsDimension[r], rows[r], sizeManuallyChangedAction)
                {
                    CanRemove = EvaluateCanRemoveRow(r, settings)
                };

                dynamicRows[r] = dynamicRow;
            }

            return dynamicRows;
        }

        /// <summary>
        /// Mirrors CalculateGridRows for columns, so ColumnsDimension must be at least as long as
        /// cols.
        /// </summary>
        public IDynamicGridColumn[] CalculateGridColumns(IList<decimal> cols, IMarkerGridDimension markerGridDimension, IList<IComponentSettings> settings, System.Action<int, decimal> columnWidthModifiedAction)
        {
            int count = cols.Count;

            IDynamicGridColumn[] dynamicColumns = new IDynamicGridColumn[count];

            for (int c = 0; c < cols.Count; c++)
            {
                DynamicGridColumn dynamicColumn = new DynamicGridColumn(c, markerGridDimension.ColumnsDimension[c], cols[c], columnWidthModifiedAction)
                {
                    CanRemove = EvaluateCanRemoveColumn(c, settings)
                };

                dynamicColumns[c] = dynamicColumn;
            }

            return dynamicColumns;
        }

        /// <summary>
        /// Each side is a frame margin multiplied by 12. Left and right both come from
        /// MarginLeftInMm, and top and bottom both come from MarginTopInMm, so a left of 5 and a
        /// top of 3 give 60, 36, 60, 36.
        /// </summary>
        public Thickness CalculateGridMargins(IFrameSettings newFrame)
        {
            return new Thickness(
               newFrame.MarginLeftInMm * 12,
               newFrame.MarginTopInMm * 12,
               newFrame.MarginLeftInMm * 12,
               newFrame.MarginTopInMm * 12);
        }

        /// <summary>
        /// A row can be removed when it is empty or a component in another row shares a Locus
        /// with a component in this row, as RemoveRow refuses only the last row of a locus.
        /// </summary>
        private static bool EvaluateCanRemoveRow(int index, IEnumerable<IComponentSettings> settings)
        {
            // Components that are not grid components have no row or column and are ignored.
            var gridSettings = settings.OfType<IGridComponentSettings>().ToList();

            var locus = gridSettings.Where(x => x.Row == index).Select(x => x.Locus).ToList();

            bool hasSpan = false;

            // Example: if this row holds loci A and C and another row holds A, that row matches on
            // A and this row is removable. If no other row holds A or C, it is not removable. The
            // loop stops at the first match.
            foreach (var row in gridSettings.Where(x => !(x.Row == index)).GroupBy(x => x.Row).Select(row => row.Select(x => x.Locus)))
            {
                if (row.Any(locus.Contains))
                {
                    hasSpan = true;
                    break;
                }
            }

            return locus.Count == 0 || hasSpan;
        }

        /// <summary>
        /// Same rule as rows, applied to columns: removal is allowed when the column is empty or a
        /// Locus in this column also appears in another column.
        /// </summary>
        private static bool EvaluateCanRemoveColumn(int index, IEnumerable<IComponentSettings> settings)
        {
            var gridSettings = settings.OfType<IGridComponentSettings>().ToList();

            var locus = gridSettings.Where(x => x.Col == index).Select(x => x.Locus).ToList();
            
            bool hasSpan = false;

            // A column with no grid components gives an empty locus list and is removable without
            // any match.
            foreach (var column in gridSettings.Where(x => !(x.Col == index)).GroupBy(x => x.Col).Select(column => column.Select(x => x.Locus)))
            {
                if (column.Any(locus.Contains))
                {
                    hasSpan = true;
                    break;
                }
            }

            return locus.Count == 0 || hasSpan;
        }
    }
}
