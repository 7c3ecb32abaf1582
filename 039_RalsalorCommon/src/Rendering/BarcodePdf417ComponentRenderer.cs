/*
 * Renders PDF417 components through the base pipeline. The width is the stored BarcodeWidth. Auto
 * sizing asks the single matching auto-size calculator for a size, and that result's module size,
 * row count and column count are copied into the settings clone before the base renderer rescales
 * and draws it.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class BarcodePdf417ComponentRenderer : BarcodeComponentRendererBase
    {
        private readonly IEnumerable<IBarcodeComponentAutoSizeCalculator> _barcodeComponentAutoSizeCalculators;

        public BarcodePdf417ComponentRenderer(IEnumerable<IBarcodeRenderer> barcodeRenderers,
            IBarcodeComponentPositionCalculator barcodeComponentPositionCalculator, IResolution resolution,
            ICellDimensionBuilder cellDimensionBuilder,
            IEnumerable<IBarcodeComponentAutoSizeCalculator> barcodeComponentAutoSizeCalculators)
            : base(barcodeRenderers, barcodeComponentPositionCalculator, resolution, cellDimensionBuilder)
        {
            _barcodeComponentAutoSizeCalculators = barcodeComponentAutoSizeCalculators;
        }

        public override bool IsSupported(IComponentSettings settings)
        {
            // Decides by the settings' interface type alone.
            return settings is IPdf417Settings;
        }

        protected override int CalculateBarcodeWidth(IBarcodeSettings settings, string content)
        {
            // The content does not affect the width; the stored BarcodeWidth is used as is.
            return settings.BarcodeWidth;
        }

        protected override IBarcodeSize CalculateAutoSize(IBarcodeSettings settings, ICellDimension cellDimension, string text)
        {
            var pdf417Settings = (IPdf417Settings) settings;

            // Single throws when no calculator, or more than one, accepts these settings.
            var autoSizeCalculator = _barcodeComponentAutoSizeCalculators.Single(calculator => calculator.IsSupported(pdf417Settings));

            return autoSizeCalculator.RecalculateSize(pdf417Settings, cellDimension, text);
        }

        protected override void UpdateAutoSizeSettings(IBarcodeSettings settings, IBarcodeSize barcodeSize)
        {
            var pdf417Settings = (IPdf417Settings) settings;
            // The auto-size result must be an IPdf417BarcodeSize, or this cast throws; the
            // matching calculator has to return that type.
            var pdf417Size = (IPdf417BarcodeSize) barcodeSize;

            // Module size, rows and columns are set together so the encoded grid matches the size
            // chosen for the cell.
            pdf417Settings.DotSize = pdf417Size.ModuleSize;
            pdf417Settings.BarcodeRows = pdf417Size.RowsCount;
            pdf417Settings.BarcodeColumns = pdf417Size.ColumnsCount;
        }
    }
}
