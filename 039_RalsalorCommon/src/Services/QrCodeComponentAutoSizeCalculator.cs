/*
 * Sizes a square QR code to the shorter side of its cell.
 */
using System;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class QrCodeComponentAutoSizeCalculator : GridComponentAutoSizeCalculatorBase<IQrCodeSettings>, IBarcodeComponentAutoSizeCalculator
    {
        private const int DefaultNumberOfModules = 21;
        private const int NumberOfModulesPerVersionIncrease = 4;

        public override bool IsSupported(IGridComponentSettings settings) => settings is IQrCodeSettings;

        /// <summary>
        /// Version 0 returns the full square with the configured module size unchanged. Otherwise
        /// the module count is 21, plus 4 per version above 1, plus the quiet zone on both sides,
        /// and the module size is the side divided by that count, rounded down. Version 2 with
        /// quiet zone 4 gives 33 modules, so a 100-dot side gives module size 3 and a 99-dot code.
        /// </summary>
        public IBarcodeSize RecalculateSize(IGridComponentSettings gridComponentSettings, ICellDimension cellDimension, string content)
        {
            var settings = (IQrCodeSettings)gridComponentSettings;
            var calculatedSideSize = Math.Min(cellDimension.Width, cellDimension.Height);

            if (settings.Version == 0)
            {
                return new BarcodeSize(calculatedSideSize, calculatedSideSize, settings.ModuleSize);
            }

            // formula for calculation QR size by its version
            var numberOfModules = DefaultNumberOfModules + (NumberOfModulesPerVersionIncrease * (settings.Version - 1)) + 2 * settings.QuietZone;
            var calculatedModuleSize = calculatedSideSize / numberOfModules;

            // At least one dot per module, so a 20-dot side with 33 modules returns a 33-dot code,
            // larger than the cell.
            var moduleSize = Math.Max(1, calculatedModuleSize);
            var barcodeSize = numberOfModules * moduleSize;

            return new BarcodeSize(barcodeSize, barcodeSize, moduleSize);
        }

        protected override double GetWidth(IQrCodeSettings settings) => settings.BarcodeWidth;

        protected override double GetHeight(IQrCodeSettings settings) => settings.BarcodeHeight;
    }
}
