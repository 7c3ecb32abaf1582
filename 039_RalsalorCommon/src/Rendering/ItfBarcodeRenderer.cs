/*
 * Renders Interleaved 2 of 5 barcodes through BarcodeRendererBase. Render appends the check digit,
 * pads the value to an even length and picks the human-readable text, then hands both to the base
 * renderer. The base renderer uses the encoding options, the info set and
 * RenderHumanReadableInterpretation defined here. The check digit comes from the one registered
 * calculator that supports the settings, and the text renderer is the first registered one
 * supporting ITF.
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
    public class ItfBarcodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IBarcodeTextRenderer _barcodeTextRenderer;
        private readonly IEnumerable<IBarcodeChecksumCalculator> _barcodeChecksumCalculators;

        public ItfBarcodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter,
                                  IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers,
                                  IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter)
        {
            _barcodeChecksumCalculators = barcodeChecksumCalculators;
            // First throws InvalidOperationException if no registered text renderer supports ITF.
            _barcodeTextRenderer = barcodeTextRenderers.First(a => a.IsSupported(BarcodeFormat));
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Code25Interleaved;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;
            var showChecksum = barcodeSettings.ShowChecksum;
            var renderChecksum = !barcodeSettings.DoNotRenderChecksum;
            if (renderChecksum == false)
            {
                showChecksum = false;
            }
            // Single throws if no calculator, or more than one, supports these settings.
            var checksum = _barcodeChecksumCalculators.Single(calculator => calculator.IsSupported(settings)).Calculate(content);
            var value = renderChecksum ? content + checksum : content;
            // The value must have an even number of digits, so a leading 0 is added when the count
            // is odd. Example: content 123456 gets checksum 5, and 1234565 becomes 01234565.
            if (value.Length % 2 != 0)
            {
                value = value.Insert(0, "0");
            }
            // Hiding the checksum drops the last character, so in the example the text is 0123456.
            // When the checksum is not rendered, the value carries none, and the whole value,
            // padding included, is shown instead.
            var interpretation = showChecksum ? value : value.Substring(0, value.Length - 1);
            if (renderChecksum == false)
            {
                interpretation = value;
            }
            base.Render(graphics, settings, value, interpretation);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.ITF;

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
            // The text height is twelve times the module size and is reserved only when ShowText
            // is set.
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
            // Nothing is drawn unless the settings are 1D settings with ShowText. The module size
            // is passed as the font size, with a scale of 1.
            if (!(settings is IBarcode1DSettings barcodeSettings) || !barcodeSettings.ShowText)
            {
                return;
            }

            _barcodeTextRenderer.Render(graphics, rectangles, text, barcodeInfoSet.ModuleSize, width, 1,
                barcodeInfoSet);
        }
    }
}
