/*
 * Renders one barcode component of a marker. It looks up the component's text by Id, works on a
 * clone of its settings, and lets the subclass set the width and, with AutoSize, fit the barcode
 * to its grid cell. Sizes are then rescaled when the media resolution differs from the renderer's
 * injected resolution and written back into the clone. The clone goes to the position calculator
 * and then, inside a saved graphics state, to the one IBarcodeRenderer that accepts it. Subclasses
 * supply IsSupported, the width rule, the auto-size calculation and how its result is stored in
 * the settings.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Common.Rendering
{
    public abstract class BarcodeComponentRendererBase : IGridComponentRenderer
    {
        private readonly IEnumerable<IBarcodeRenderer> _barcodeRenderers;
        private readonly IBarcodeComponentPositionCalculator _barcodeComponentPositionCalculator;
        private readonly ICellDimensionBuilder _cellDimensionBuilder;
        private readonly IResolution _resolution;

        public abstract bool IsSupported(IComponentSettings settings);

        protected BarcodeComponentRendererBase(IEnumerable<IBarcodeRenderer> barcodeRenderers,
            IBarcodeComponentPositionCalculator barcodeComponentPositionCalculator, IResolution resolution,
            ICellDimensionBuilder cellDimensionBuilder)
        {
            _barcodeRenderers = barcodeRenderers;
            _resolution = resolution;
            _cellDimensionBuilder = cellDimensionBuilder;
            _barcodeComponentPositionCalculator = barcodeComponentPositionCalculator;
        }

        public void Render(IGraphicsWrapper graphics, IComponentSettings settings, IList<IGridComponentSettings> components, IMarkerGridDimension gridDimension,
            IList<IMarkerData> markerData, IMediaSettings mediaSettings, bool componentRotation)
        {
            var resolution = mediaSettings.Resolution;
            var barcodeSettings = (IBarcodeSettings) settings;
            // Takes the first marker data entry whose Key matches the component Id; with no match
            // the barcode is rendered from an empty string.
            var markerDataItem = markerData.FirstOrDefault(x => x.Key == barcodeSettings.Id);
            var text = markerDataItem?.Value ?? string.Empty;

            var rendererResolution = _resolution.DotsPerMillimeter;

            // Sizes are changed on a clone, so the caller's settings object keeps its stored width
            // and height.
            var updatedSettings = (IBarcodeSettings) barcodeSettings.Clone();
            var barcodeHeight = updatedSettings.BarcodeHeight;
            var barcodeWidth = CalculateBarcodeWidth(updatedSettings, text);

            if (updatedSettings.AutoSize)
            {
                // Row and Col index the jagged cell array directly, so a component outside the
                // grid throws here.
                var cell = gridDimension.CellsDimension[updatedSettings.Row][updatedSettings.Col];
                var cellDimension = _cellDimensionBuilder.CreateFor(cell, updatedSettings, components);

                var size = CalculateAutoSize(updatedSettings, cellDimension, text);

                UpdateAutoSizeSettings(updatedSettings, size);
                barcodeWidth = size.Width;
                barcodeHeight = size.Height;
            }

            // Scales sizes from the renderer resolution to the media resolution, e.g. media 16 and
            // renderer 8 dots per millimetre give a ratio of 2, turning a height of 100 into 200;
            // the int cast truncates.
            if (resolution.DotsPerMillimeter != rendererResolution)
            {
                var ratio = resolution.DotsPerMillimeter/rendererResolution;

                barcodeHeight = (int) (barcodeHeight*ratio);
                barcodeWidth = (int) (barcodeWidth*ratio);
            }

            updatedSettings.BarcodeHeight = barcodeHeight;
            updatedSettings.BarcodeWidth = barcodeWidth;

            var position = _barcodeComponentPositionCalculator.Calculate(updatedSettings, components, gridDimension, mediaSettings, componentRotation, resolution);

            // The saved state is restored after drawing, so quick rendering, translation and
            // rotation do not carry over to the next component.
            var savedState = graphics.Save();

            graphics.SetQuickRendering();

            graphics.TranslateTransform(position.TranslationX, position.TranslationY);
            // Rotation happens about the already translated origin, so the barcode turns around
            // its own start point.
            graphics.RotateAtTransform(position.RotationAngle, GraphicsPoint.Zero);

            // Single throws if no renderer, or more than one, accepts the settings.
            _barcodeRenderers.Single(x => x.IsSupported(updatedSettings)).Render(graphics, updatedSettings, text, resolution);

            graphics.Restore(savedState);
        }

        protected abstract int CalculateBarcodeWidth(IBarcodeSettings barcodeSettings, string content);

        protected abstract IBarcodeSize CalculateAutoSize(IBarcodeSettings settings, ICellDimension cellDimension, string text);

        protected abstract void UpdateAutoSizeSettings(IBarcodeSettings settings, IBarcodeSize barcodeSize);

        /// <summary>
        /// True only for Horizontal and HorizontalMirrored orientations.
        /// </summary>
        protected static bool IsHorizontal(IBarcode1DSettings settings)
        {
            return (settings.Orientation == Orientation.Horizontal) || (settings.Orientation == Orientation.HorizontalMirrored);
        }
    }
}
