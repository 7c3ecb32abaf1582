/*
 * Renders QR code components through the base pipeline. The width is the stored BarcodeWidth. With
 * AutoSize, the one auto-size calculator that accepts QR settings picks a size for the cell, and
 * only its module size is copied back into the settings clone that is later drawn.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class BarcodeQrCodeComponentRenderer : BarcodeComponentRendererBase
    {
        private readonly IEnumerable<IBarcodeComponentAutoSizeCalculator> _barcodeComponentAutoSizeCalculators;

        public BarcodeQrCodeComponentRenderer(IEnumerable<IBarcodeRenderer> barcodeRenderers,
            IBarcodeComponentPositionCalculator barcodeComponentPositionCalculator, IResolution resolution,
            ICellDimensionBuilder cellDimensionBuilder, IEnumerable<IBarcodeComponentAutoSizeCalculator> barcodeComponentAutoSizeCalculators)
            : base(barcodeRenderers, barcodeComponentPositionCalculator, resolution, cellDimensionBuilder)
        {
            _barcodeComponentAutoSizeCalculators = barcodeComponentAutoSizeCalculators;
        }

        public override bool IsSupported(IComponentSettings settings)
        {
            // Decides by the settings' interface type alone.
            return settings is IQrCodeSettings;
        }

        protected override int CalculateBarcodeWidth(IBarcodeSettings settings, string content)
        {
            // The text does not change the width; the stored BarcodeWidth is returned.
            return settings.BarcodeWidth;
        }

        protected override IBarcodeSize CalculateAutoSize(IBarcodeSettings settings, ICellDimension cellDimension, string text)
        {
            var qrCodeSettings = (IQrCodeSettings) settings;

            // Single throws when zero or several calculators accept these settings.
            var autoSizeCalculator = _barcodeComponentAutoSizeCalculators.Single(calculator => calculator.IsSupported(qrCodeSettings));

            return autoSizeCalculator.RecalculateSize(qrCodeSettings, cellDimension, text);
        }

        protected override void UpdateAutoSizeSettings(IBarcodeSettings settings, IBarcodeSize barcodeSize)
        {
            var qrCodeSettings = (IQrCodeSettings) settings;

            // QR settings keep the result in ModuleSize, whereas DataMatrix and PDF417 use
            // DotSize.
            qrCodeSettings.ModuleSize = barcodeSize.ModuleSize;
        }
    }
}
