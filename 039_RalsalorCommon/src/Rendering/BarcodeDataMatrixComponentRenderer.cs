/*
 * Renders DataMatrix components through the base pipeline. The width is taken unchanged from the
 * settings. Auto sizing is delegated to the one auto-size calculator that accepts DataMatrix
 * settings, and its module size becomes the DotSize of the settings clone that the base renderer
 * then draws.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class BarcodeDataMatrixComponentRenderer : BarcodeComponentRendererBase
    {
        private readonly IEnumerable<IBarcodeComponentAutoSizeCalculator> _barcodeComponentAutoSizeCalculators;

        public BarcodeDataMatrixComponentRenderer(IEnumerable<IBarcodeRenderer> barcodeRenderers,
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
            return settings is IDataMatrixSettings;
        }

        protected override int CalculateBarcodeWidth(IBarcodeSettings settings, string content)
        {
            // The content is ignored because a DataMatrix width is the stored BarcodeWidth, not
            // derived from the text length.
            return settings.BarcodeWidth;
        }

        protected override IBarcodeSize CalculateAutoSize(IBarcodeSettings settings, ICellDimension cellDimension, string text)
        {
            var dataMatrixSettings = (IDataMatrixSettings) settings;

            // Single throws when no calculator, or more than one, claims these settings.
            var autoSizeCalculator = _barcodeComponentAutoSizeCalculators.Single(calculator => calculator.IsSupported(dataMatrixSettings));

            return autoSizeCalculator.RecalculateSize(dataMatrixSettings, cellDimension, text);
        }

        protected override void UpdateAutoSizeSettings(IBarcodeSettings settings, IBarcodeSize barcodeSize)
        {
            var dataMatrixSettings = (IDataMatrixSettings) settings;

            // Writes into the clone made by the base Render, so the new dot size is used for this
            // render only.
            dataMatrixSettings.DotSize = barcodeSize.ModuleSize;
        }
    }
}
