/*
 * Builds the row and column view models of a marker's layout grid and the pixel margins around it.
 * Each row or column pairs an entry of the given size list with the matching entry of the grid
 * dimension and with the caller's change callback. Each is flagged removable by scanning the grid
 * component settings for Locus values it shares with other rows or columns. Margins convert the
 * frame's millimetre margins to dots using the given resolution.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class ComponentsToGridService : IComponentsToGridService
    {
        public IDynamicGridRow[] CalculateGridRows(IList<decimal> rows,
	        IMarkerGridDimension markerGridDimension,
	        IList<IComponentSettings> settings, Action<int, decimal> sizeManuallyChangedAction)
        {
	        // RowsDimension is indexed by the same position, so it must hold at least as many
	        // entries as rows; an empty rows list yields an empty array.
	        var totalRowsCount = rows.Count;

	        IDynamicGridRow[] gridRows = new IDynamicGridRow[totalRowsCount];

	        for (var i = 0; i < totalRowsCount; i++)
	        {
		        // CanRemove rescans every setting for each row, so the cost grows with rows times
		        // components.
		        var gridRow = new DynamicGridRow(i, markerGridDimension.RowsDimension[i], rows[i], sizeManuallyChangedAction)
		        {
			        CanRemove = OnlyMonoRowsAndEmptyRows(i, settings)
		        };
				gridRows[i] = gridRow;
	        }

	        return gridRows;
        }

		public IDynamicGridColumn[] CalculateGridColumns(IList<decimal> cols, IMarkerGridDimension markerGridDimension,
			IList<IComponentSettings> settings, Action<int, decimal> columnWidthModifiedAction)
        {
			var totalColumnsCount = cols.Count;

			IDynamicGridColumn[] gridCols = new IDynamicGridColumn[totalColumnsCount];

			for (var i = 0; i < totalColumnsCount; i++)
			{
		        // Columns are paired the same way as rows: ColumnsDimension must have at least
		        // cols.Count entries, and every column shares the one callback.
		        var gridCol = new DynamicGridColumn(i, markerGridDimension.ColumnsDimension[i], cols[i], columnWidthModifiedAction)
		        {
					CanRemove = OnlyMonoColsAndEmptyColumns(i, settings)
		        };
				gridCols[i] = gridCol;
			}

			return gridCols;
		}

		public Thickness CalculateGridMargins(IFrameSettings newFrame, IResolution resolution)
        {
	        // The right side reuses the left margin and the bottom reuses the top margin. Example:
	        // a 2 mm left margin at 8 dots per millimetre gives 16 on both the left and the right.
	        return new Thickness((double) (newFrame.MarginLeftInMm * resolution.DotsPerMillimeter),
		        (double) (newFrame.MarginTopInMm * resolution.DotsPerMillimeter),
		        (double) (newFrame.MarginLeftInMm * resolution.DotsPerMillimeter),
		        (double) (newFrame.MarginTopInMm * resolution.DotsPerMillimeter));
        }

        /// <summary>
        /// True when a component on another row has a Locus found on this row, as RemoveRow refuses
        /// the last row of a locus. An empty row has no Locus values, so it always returns true.
        /// </summary>
        private static bool OnlyMonoRowsAndEmptyRows(int rowIndex, IEnumerable<IComponentSettings> settings)
        {
	        var gridSettings = settings.OfType<IGridComponentSettings>().ToList();

	        var rowComponentCount =
		        gridSettings.Where(item => item.Row == rowIndex).Select( item => item.Locus).ToList();

	        var otherRows = gridSettings.Where( item => item.Row != rowIndex)
		        .GroupBy( item => item.Locus).Select( item => item.Select(x => x.Locus))
		        .Any(x => x.Any(rowComponentCount.Contains));

	        // Example: if this row holds Locus 5 and some other row also holds Locus 5, the result
	        // is true; if Locus 5 appears only on this row, it is false.
	        return !rowComponentCount.Any() || otherRows;
        }

		/// <summary>
		/// True when a component on another column has a Locus found on this column, as RemoveColumn
		/// refuses the last column of a locus. An empty column always returns true.
		/// </summary>
		private static bool OnlyMonoColsAndEmptyColumns(int colIndex, IEnumerable<IComponentSettings> settings)
        {
			var gridSettings = settings.OfType<IGridComponentSettings>().ToList();

			var colComponentCount =
				gridSettings.Where(item => item.Col == colIndex).Select(item => item.Locus).ToList();

			var otherCols = gridSettings.Where(item => item.Col != colIndex)
				.GroupBy(item => item.Locus).Select(item => item.Select(x => x.Locus))
				.Any(x => x.Any(colComponentCount.Contains));

			return !colComponentCount.Any() || otherCols;
        }
    }
}
