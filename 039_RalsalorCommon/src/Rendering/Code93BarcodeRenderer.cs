/*
 * Draws Code 93 barcodes through the shared renderer base, which is given the encoder options, the
 * size data and the human-readable text. The constructor picks the text renderer once for CODE_93.
 * Each Render call picks a checksum calculator for the code type, then hands the base the raw
 * content for the bars and a separate text to print.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using System.Collections.Generic;
using System.Linq;
using ZXing;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Renders Code 93 and full ASCII Code 93 barcodes. The encoder always adds the two check
    /// characters; the text shows them only when ShowChecksum is set.
    /// </summary>
    public class Code93BarcodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IBarcodeTextRenderer _barcodeTextRenderer;
        private readonly IEnumerable<IBarcodeChecksumCalculator> _barcodeChecksumCalculators;

        public Code93BarcodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter,
                                     IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers,
                                     IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter)
        {
            _barcodeChecksumCalculators = barcodeChecksumCalculators;
            // Throws at construction if no text renderer supports Code 93.
            _barcodeTextRenderer = barcodeTextRenderers.First(a => a.IsSupported(BarcodeFormat));
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Code93 || settings.CodeType == BarcodeType.Code93Extended;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            // The cast throws for settings that are not 1D barcode settings.
            var barcodeSettings = (IBarcode1DSettings)settings;
            // Exactly one checksum calculator must match the code type, or Single throws.
            var checksum = _barcodeChecksumCalculators.Single(calculator => calculator.IsSupported(settings)).Calculate(content);
            // Only the printed text carries the check characters, and the encoder gets the content
            // alone. Example: "TEST93" with ShowChecksum prints "TEST93+6".
            var interpretation = barcodeSettings.ShowChecksum ? content + checksum : content;

            base.Render(graphics, settings, content, interpretation);
        }

        /// <summary>
        /// The constructor also reads this value to select the text renderer.
        /// </summary>
        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.CODE_93;

        /// <summary>
        /// PureBarcode asks ZXing to leave text out of its output, because
        /// RenderHumanReadableInterpretation draws the text.
        /// </summary>
        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;
            return new EncodingOptions
            {
                Height = barcodeSettings.BarcodeHeight,
                PureBarcode = true
            };
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;
            // The text band is twelve times the module size; for example, module size 2 gives a
            // height of 24. With ShowText off, the height is 0.
            var fontSizeFactor = barcodeSettings.ModuleSize * 12;
            return new BarcodeInfoSet
            {
                RequestedWidth = barcodeSettings.BarcodeWidth,
                RequestedHeight = barcodeSettings.BarcodeHeight,
                InvertColors = barcodeSettings.InvertColors.GetValueOrDefault(),
                ModuleSize = barcodeSettings.ModuleSize,
                TextHeight = barcodeSettings.ShowText ? fontSizeFactor : 0,
            };
        }

        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics,
                                                               IList<BarcodeRectangle> rectangles,
                                                               BarcodeInfoSet barcodeInfoSet,
                                                               IBarcodeSettings settings, string text, double width)
        {
            // Nothing is drawn for settings without 1D options or with ShowText off.
            if (!(settings is IBarcode1DSettings barcodeSettings) || !barcodeSettings.ShowText)
            {
                return;
            }

            // The module size is passed as the font size, and the scale is fixed at 1.
            _barcodeTextRenderer.Render(graphics, rectangles, text, barcodeInfoSet.ModuleSize, width, 1,
                barcodeInfoSet);
        }
    }
}
