/*
 * Draws a text box component. It builds the text from the marker data entry whose key matches the
 * component id, creates a font style, and, when the font size is 0, derives a size from the cell
 * the component occupies. It then measures the lines and gets a position from the position
 * calculator. Translation, rotation and horizontal scale are applied to the graphics before the
 * lines are drawn, and the saved state is restored afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Common.Rendering
{
    public class TextComponentRenderer : IGridComponentRenderer
    {
        private readonly ITextModelBuilder _textModelBuilder;
        private readonly IFontStyleFactory _fontStyleFactory;
        private readonly ITextComponentPositionCalculator _textComponentPositionCalculator;
        private readonly ITextLinesRenderer _textLinesRenderer;
        private readonly ITextLinesInformationFactory _textLinesInformationFactory;
        private readonly ITextBoxComponentAutoSizeCalculator _textBoxComponentAutoSizeCalculator;
        private readonly ICellDimensionBuilder _cellDimensionBuilder;

        public TextComponentRenderer(
            ITextModelBuilder textModelBuilder,
            IFontStyleFactory fontStyleFactory,
            ITextComponentPositionCalculator textComponentPositionCalculator,
            ITextLinesRenderer textLinesRenderer,
            ITextLinesInformationFactory textLinesInformationFactory, 
            ITextBoxComponentAutoSizeCalculator textBoxComponentAutoSizeCalculator,
            ICellDimensionBuilder cellDimensionBuilder)
        {
            _textModelBuilder = textModelBuilder;
            _fontStyleFactory = fontStyleFactory;
            _textComponentPositionCalculator = textComponentPositionCalculator;
            _textLinesRenderer = textLinesRenderer;
            _textLinesInformationFactory = textLinesInformationFactory;
            _textBoxComponentAutoSizeCalculator = textBoxComponentAutoSizeCalculator;
            _cellDimensionBuilder = cellDimensionBuilder;
        }

        public bool IsSupported(IComponentSettings settings)
        {
            return settings is ITextBoxSettings;
        }

        public void Render(
            IGraphicsWrapper graphics,
            IComponentSettings settings,
            IList<IGridComponentSettings> components,
            IMarkerGridDimension gridDimension,
            IList<IMarkerData> markerData,
            IMediaSettings mediaSettings,
            bool componentRotation)
        {
            var resolution = mediaSettings.Resolution;
            var textBoxSettings = (ITextBoxSettings)settings;
            var text = GetText(markerData, textBoxSettings);
            var fontStyle = _fontStyleFactory.CreateFor(textBoxSettings, resolution);

            // A font size of 0 means auto size. The grid cell at Row and Col is adjusted for the
            // other components, and the auto size calculator returns a size for the text in it,
            // taking into account whether the media is auto sized.
            if (fontStyle.FontSizeInMm == 0)
            {
                var cellDimension = gridDimension.CellsDimension[textBoxSettings.Row][textBoxSettings.Col];
                var calculatedCellDimension = _cellDimensionBuilder.CreateFor(cellDimension, textBoxSettings, components);
                var calculatedFontSizeInMm = _textBoxComponentAutoSizeCalculator.RecalculateFontSize(textBoxSettings, text, fontStyle, calculatedCellDimension, mediaSettings.IsAutoSize);

                fontStyle.FontSizeInMm = (double)calculatedFontSizeInMm;
            }

            // Line measurement must come after any font size change, because the measured width
            // and height feed the position calculator.
            var textLines = _textLinesInformationFactory.CreateFor(graphics, fontStyle, text);
            var position = _textComponentPositionCalculator.Calculate(textBoxSettings, components, textLines.Width,
                textLines.Height, gridDimension, mediaSettings, componentRotation);

            // Saving first lets Restore undo the translation, rotation and scaling below, as well
            // as the downward line advances the line renderer leaves on the graphics.
            var originalGraphicsState = graphics.Save();
            graphics.SetHighResolution();
            graphics.TranslateTransform(position.TranslationX, position.TranslationY);
            // Rotation uses GraphicsPoint.Zero, the origin as moved by the preceding translation.
            // Only X is scaled, so narrower font widths compress the text horizontally but not
            // vertically.
            graphics.RotateAtTransform(position.RotationAngle, GraphicsPoint.Zero);
            graphics.ScaleTransform(position.ScaleX, 1);

            _textLinesRenderer.Render(graphics, textBoxSettings, position, textLines);

            graphics.Restore(originalGraphicsState);
        }

        private ITextModel GetText(IEnumerable<IMarkerData> markerData, IGridComponentSettings gridComponentSettings)
        {
            // FirstOrDefault yields null when no marker data matches the id, and the text model
            // builder receives that null; with duplicate keys, the first entry is used.
            var data = markerData.FirstOrDefault(x => x.Key == gridComponentSettings.Id);
            return _textModelBuilder.CreateFor(data);
        }
    }
}
