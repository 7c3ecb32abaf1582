/*
 * Fits a PDF417 barcode into a cell by scaling its module-sized layout by whole-number multiples,
 * using the row and column formulas of the injected standard size calculator.
 */
using System;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class Pdf417ComponentAutoSizeCalculator : GridComponentAutoSizeCalculatorBase<IPdf417Settings>, IBarcodeComponentAutoSizeCalculator
    {
        private readonly IPdf417StandardSizeCalculator _pdf417StandardSizeCalculator;

        public Pdf417ComponentAutoSizeCalculator(IPdf417StandardSizeCalculator pdf417StandardSizeCalculator)
        {
            _pdf417StandardSizeCalculator = pdf417StandardSizeCalculator;
        }

        public override bool IsSupported(IGridComponentSettings settings) => settings is IPdf417Settings;

        /// <summary>
        /// For example, a 400×100-dot horizontal cell with DotSize 3 gives 3 columns and 7 rows,
        /// which is 124×32 modules. The multiples are 3 and 3, so the result is 372×96 with module
        /// size 3.
        /// </summary>
        public IBarcodeSize RecalculateSize(IGridComponentSettings gridComponentSettings, ICellDimension cellDimension, string content)
        {
            var pdf417Settings = (IPdf417Settings)gridComponentSettings;

            // Row and column counts use the cell's unrotated height and width at DotSize, while
            // the fit below swaps them for non-horizontal orientations.
            var rows = _pdf417StandardSizeCalculator.CalculateRowsCount(cellDimension.Height, pdf417Settings.DotSize);
            var columns = _pdf417StandardSizeCalculator.CalculateColumnsCount(cellDimension.Width, pdf417Settings.DotSize);
            var elementWidth = _pdf417StandardSizeCalculator.CalculateWidthFor(columns: columns, narrowElement: 1);
            var elementHeight = _pdf417StandardSizeCalculator.CalculateHeightFor(rows: rows, narrowElement: 1);

            var isHorizontal = IsHorizontal(pdf417Settings.Orientation);
            var availableHeight = isHorizontal ? cellDimension.Height : cellDimension.Width;
            var availableWidth = isHorizontal ? cellDimension.Width : cellDimension.Height;
            // Integer division gives how many whole times the module layout fits. The minimum of 1
            // means a cell that is too small still yields one-dot modules.
            var widthMultiple = Math.Max(availableWidth / elementWidth, 1);
            var heightMultiple = Math.Max(availableHeight / elementHeight, 1);
            var calculatedBarcodeWidth = widthMultiple * elementWidth;
            var calculatedBarcodeHeight = heightMultiple * elementHeight;

            // The reported module size is the width multiple alone, even when the height multiple
            // differs.
            return new Pdf417BarcodeSize(calculatedBarcodeWidth, calculatedBarcodeHeight, moduleSize: widthMultiple, rowsCount: rows, columnsCount: columns);
        }

        protected override double GetWidth(IPdf417Settings settings) => settings.BarcodeWidth;

        protected override double GetHeight(IPdf417Settings settings) => settings.BarcodeHeight;
    }
}
