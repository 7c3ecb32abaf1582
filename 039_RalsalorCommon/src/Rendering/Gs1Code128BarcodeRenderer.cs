/*
 * Renders GS1 Code 128 barcodes. The content parser splits the input into the value to encode and
 * the text to show. Both go to the shared base rendering, which calls back here for ZXing options,
 * the layout info set and the human-readable text. That text is drawn by the text renderer chosen
 * once in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Common.Services;
using ZXing;
using ZXing.Common;
using ZXing.OneD;

namespace Ralsalor.Common.Rendering
{
    public class Gs1Code128BarcodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IBarcodeTextRenderer _barcodeTextRenderer;
        private readonly IGs1Code128ContentParser _gs1Code128ContentParser;

        public Gs1Code128BarcodeRenderer(
            IBarcodeRectangleWriter barcodeRectangleWriter,
            IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers,
            IGs1Code128ContentParser gs1Code128ContentParser)
            : base(barcodeRectangleWriter)
        {
            // Picks the first text renderer that accepts CODE_128; First throws if none is
            // registered, so construction fails early.
            _barcodeTextRenderer = barcodeTextRenderers.First(a => a.IsSupported(BarcodeFormat));
            _gs1Code128ContentParser = gs1Code128ContentParser;
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Gs1Code128;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content,
            IResolution resolution)
        {
            var gs1Content = _gs1Code128ContentParser.Parse(content);
            // The encoded value goes into the symbol, and the human-readable value is the text
            // later passed to RenderHumanReadableInterpretation.
            Render(graphics, settings, gs1Content.EncodedValue, gs1Content.HumanReadableValue);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.CODE_128;

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            var settingsStandard = (IBarcode1DSettings) settings;

            // PureBarcode leaves text out of the ZXing output, because this class draws the text
            // itself. GS1Format makes ZXing encode the value as GS1. The cast throws for settings
            // that are not one-dimensional.
            return new Code128EncodingOptions
            {
                Height = settingsStandard.BarcodeHeight,
                PureBarcode = true,
                GS1Format = true
            };
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            var settingsStandard = (IBarcode1DSettings) settings;
            // Text space is twelve modules tall; for example, a module size of 3 reserves 36, and
            // when ShowText is off the text height is 0.
            var textHeight = settingsStandard.ModuleSize * 12;

            var standardInfoSet = new BarcodeInfoSet
            {
                RequestedWidth = settingsStandard.BarcodeWidth,
                RequestedHeight = settingsStandard.BarcodeHeight,
                InvertColors = settingsStandard.InvertColors ?? false,
                ModuleSize = settingsStandard.ModuleSize,
                TextHeight = settingsStandard.ShowText ? textHeight : 0
            };

            return standardInfoSet;
        }

        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet, IBarcodeSettings settings, string text, double width)
        {
            // Draws nothing for settings that are not one-dimensional or when text display is
            // turned off.
            if (!(settings is IBarcode1DSettings barcode1DSettings) || !barcode1DSettings.ShowText)
            {
                return;
            }

            // The module size is passed as the font size and the scale is fixed at 1.
            _barcodeTextRenderer.Render(
                graphics,
                rectangles,
                text,
                barcodeInfoSet.ModuleSize,
                width,
                1,
                barcodeInfoSet);
        }
    }
}
