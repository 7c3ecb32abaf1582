/*
 * Sizes a one-dimensional barcode component to fit its grid cell. RecalculateSize takes a base
 * size from the inherited RecalculateBaseSize and picks the one injected bar-count calculator that
 * supports the settings. That calculator turns the base size into an integer module size, then
 * turns the module size back into a width, so the width is always a whole multiple of the module.
 * The height is the cell extent across the bars, chosen by orientation. GetWidth and GetHeight
 * give the base class the barcode dimensions stored in the settings.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public class Barcode1DComponentAutoSizeCalculator : GridComponentAutoSizeCalculatorBase<IBarcode1DSettings>, IBarcodeComponentAutoSizeCalculator
    {
        private readonly IEnumerable<IBarcodeSizeCalculator> _barcodeSizeCalculators;

        public Barcode1DComponentAutoSizeCalculator(IEnumerable<IBarcodeSizeCalculator> barcodeSizeCalculators)
        {
            _barcodeSizeCalculators = barcodeSizeCalculators;
        }

        public override bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IBarcode1DSettings;
        }

        public IBarcodeSize RecalculateSize(IGridComponentSettings gridComponentSettings, ICellDimension cellDimension, string content)
        {
            double baseBarcodeSize = RecalculateBaseSize(gridComponentSettings, cellDimension).Item1;

            IBarcode1DSettings typedBarcodeSettings = (IBarcode1DSettings) gridComponentSettings;

            // Single throws when no calculator, or more than one, supports the settings, so the
            // registered calculators must cover disjoint barcode types.
            IBarcodeSizeCalculator calculator = _barcodeSizeCalculators.Single(c => c.IsSupported(typedBarcodeSettings));
            // The base size is truncated to int first. For example, a base of 250.7 becomes 250;
            // with 125 bars that gives a module of 2 and a width of 250.
            int moduleSize = calculator.CalculateModuleSize((int) baseBarcodeSize, typedBarcodeSettings.DoNotRenderChecksum, content);
            int width = calculator.CalculateWidth(moduleSize, typedBarcodeSettings.DoNotRenderChecksum, content);

            // When the barcode is not horizontal it is rotated, so its bar height comes from the
            // cell width.
            int barcodeHeight = IsHorizontal(typedBarcodeSettings.Orientation) ? cellDimension.Height : cellDimension.Width;

            return new BarcodeSize(width, barcodeHeight, moduleSize);
        }

        protected override double GetWidth(IBarcode1DSettings settings)
        {
            return settings.BarcodeWidth;
        }

        protected override double GetHeight(IBarcode1DSettings settings)
        {
            return settings.BarcodeHeight;
        }
    }
}
