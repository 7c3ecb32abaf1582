/*
 * Render works out the value to encode and the text to print, then hands both to
 * BarcodeRendererBase. The protected overrides supply the ZXing format, encoding options, sizes
 * and text drawing for that base. The check character comes from the one registered calculator
 * that claims the settings.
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
    /// Renders Code 39 and full ASCII Code 39 barcodes with an optional check character in the
    /// bars and in the text. The encoder adds the start and stop characters.
    /// </summary>
    public class Code39BarcodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IBarcodeTextRenderer _barcodeTextRenderer;
        private readonly IEnumerable<IBarcodeChecksumCalculator> _barcodeChecksumCalculators;

        public Code39BarcodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter,
                                     IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers,
                                     IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter)
        {
            _barcodeChecksumCalculators = barcodeChecksumCalculators;
            // Throws at construction if no text renderer supports Code 39.
            _barcodeTextRenderer = barcodeTextRenderers.First(a => a.IsSupported(BarcodeFormat));
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Code39 || settings.CodeType == BarcodeType.Code39Extended;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;
            // The flag is negated: the check character is added to the bars unless
            // DoNotRenderChecksum is set.
            var renderChecksum = !barcodeSettings.DoNotRenderChecksum;
            // A check character that is not encoded is never shown.
            var showChecksum = renderChecksum && barcodeSettings.ShowChecksum;
            // Exactly one checksum calculator must match the code type, or Single throws.
            var checksum = _barcodeChecksumCalculators.Single(calculator => calculator.IsSupported(settings)).Calculate(content);
            // If the calculator returns X for content ABC, the bars encode ABCX with the checksum
            // rendered and ABC without it; the calculator runs in both cases.
            var value = renderChecksum ? content + checksum : content;
            // The text is ABCX only when the check character is both encoded and shown; otherwise
            // it is the content alone.
            var interpretation = showChecksum ? value : content;

            base.Render(graphics, settings, value, interpretation);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.CODE_39;

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;
            // PureBarcode keeps ZXing from adding its own text, because
            // RenderHumanReadableInterpretation draws the text instead.
            return new EncodingOptions
            {
                Height = barcodeSettings.BarcodeHeight,
                PureBarcode = true
            };
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;
            // Twelve per module: a ModuleSize of 2 gives a text height of 24, and no room is kept
            // for text when ShowText is off.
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
            // Other settings types, or ShowText off, draw nothing, which matches the zero text
            // height set in GetBarCodeInfoSet.
            if (!(settings is IBarcode1DSettings barcodeSettings) || !barcodeSettings.ShowText)
            {
                return;
            }

            // The module size comes from the info set built in GetBarCodeInfoSet, not from the
            // settings again.
            _barcodeTextRenderer.Render(graphics, rectangles, text, barcodeInfoSet.ModuleSize, width, 1,
                barcodeInfoSet);
        }
    }
}
