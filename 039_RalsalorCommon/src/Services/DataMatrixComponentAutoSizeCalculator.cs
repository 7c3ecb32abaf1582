/*
 * Sizes a DataMatrix component. When the settings leave the version unset, it picks the standard
 * symbol with the highest AreaSize that fits the configured barcode size, measured in dots and
 * less a quiet zone. It then uses the largest integer module size at which the symbol, plus one
 * quiet module on every side, fits the cell. The module size is never below 1. The returned width
 * and height are in cell units and include the quiet zone.
 */
using System;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class DataMatrixComponentAutoSizeCalculator : GridComponentAutoSizeCalculatorBase<IDataMatrixSettings>, 
        IBarcodeComponentAutoSizeCalculator
    {
        private const int QuietZone = 1;

        private readonly IDataMatrixStandardSizeCalculator _dataMatrixStandardSizeCalculator;

        public DataMatrixComponentAutoSizeCalculator(IDataMatrixStandardSizeCalculator dataMatrixStandardSizeCalculator)
        {
            _dataMatrixStandardSizeCalculator = dataMatrixStandardSizeCalculator;
        }

        public override bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IDataMatrixSettings;
        }

        public IBarcodeSize RecalculateSize(IGridComponentSettings gridComponentSettings, ICellDimension cellDimension, string content)
        {
           var dataMatrixSettings = (IDataMatrixSettings) gridComponentSettings;

            int versionRow = dataMatrixSettings.VersionRow;
            int versionColumn = dataMatrixSettings.VersionColumn;

            // The product is zero when either value is zero, so a version with only one dimension
            // set is replaced entirely.
            if (dataMatrixSettings.VersionRow * dataMatrixSettings.VersionColumn == 0)
            {
                // For example, a BarcodeWidth of 100 with a DotSize of 4 gives 25 - 2 = 23
                // modules.
                int maxWidth = (dataMatrixSettings.BarcodeWidth / dataMatrixSettings.DotSize) - (QuietZone * 2);
                int maxHeight = (dataMatrixSettings.BarcodeHeight / dataMatrixSettings.DotSize) - (QuietZone * 2);

                DataMatrixStandardSize standardSize = _dataMatrixStandardSizeCalculator.CalculateFor(maxWidth, maxHeight);

                // X is used as rows and Y as columns, matching CalculateFor, which compares X with
                // the height and Y with the width.
                versionRow = standardSize.X;
                versionColumn = standardSize.Y;
            }

            bool isHorizontal = IsHorizontal(dataMatrixSettings.Orientation);

            int extentForRows = isHorizontal ? cellDimension.Height : cellDimension.Width;
            int extentForColumns = isHorizontal ? cellDimension.Width : cellDimension.Height;

            // For example, a horizontal 200×150 cell with a 20×20 version gives min(150 / 22, 200
            // / 22) = min(6, 9) = 6.
            int largestFittingModuleSize = Math.Min(extentForRows / (versionRow + (QuietZone * 2)), extentForColumns / (versionColumn + (QuietZone * 2)));
            int moduleSize = Math.Max(1, largestFittingModuleSize);

            // Width always comes from the columns and height from the rows; only the cell extents
            // used to fit them follow the orientation. The 6-module example gives 132×132.
            return new BarcodeSize((versionColumn + (QuietZone * 2)) * moduleSize, (versionRow + (QuietZone * 2)) * moduleSize, moduleSize);
        }

        protected override double GetWidth(IDataMatrixSettings settings)
        {
            return settings.BarcodeWidth;
        }

        protected override double GetHeight(IDataMatrixSettings settings)
        {
            return settings.BarcodeHeight;
        }
    }
}
