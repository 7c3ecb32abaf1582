/*
 * Renders Codabar barcodes. The content is wrapped in start and stop guard characters, the
 * matching checksum calculator computes a check character over the guarded value, and the checksum
 * is inserted before the stop character unless DoNotRenderChecksum is set. A separate
 * human-readable string is derived depending on ShowChecksum, and both strings go to the base
 * Render. Text is drawn only when ShowText is on, through the first text renderer that supports
 * CODABAR.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using ZXing;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    public class CodabarBarcodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IBarcodeTextRenderer _barcodeTextRenderer;
        private readonly IEnumerable<IBarcodeChecksumCalculator> _barcodeChecksumCalculators;
        /// <summary>
        /// Codabar start and stop characters; content already starting or ending with one keeps it.
        /// </summary>
        private readonly IList<char> _guardCharacters = new List<char> {'A', 'B', 'C', 'D'};

        public CodabarBarcodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter,
            IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers, IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter)
        {
            _barcodeChecksumCalculators = barcodeChecksumCalculators;
            // Chooses by this class's CODABAR format; First throws when no text renderer supports
            // it.
            _barcodeTextRenderer = barcodeTextRenderers.First(renderer => renderer.IsSupported(BarcodeFormat));
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Codebar;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            var barcodeSettings = (IBarcode1DSettings) settings;

            var value = GuardContent(content);
            var showChecksum = barcodeSettings.ShowChecksum;
            // Turning off the checksum also turns off showing it.
            var renderChecksum = !barcodeSettings.DoNotRenderChecksum;
            if(!renderChecksum)
            {
                showChecksum = false;
            }

            var checksumCalculator = _barcodeChecksumCalculators.Single(calculator => calculator.IsSupported(settings));

            // The checksum is taken over the guarded value, guard characters included, even when
            // it will not be rendered.
            var checkSum = checksumCalculator.Calculate(value);
            // Example: content "123" is guarded to "A123A", and a checksum c is placed before the
            // stop character, giving "A123cA".
            var barcodeValue = renderChecksum ? value.Insert(value.Length - 1, checkSum) : value;
            // Hiding the checksum removes the character just before the stop character, turning
            // "A123cA" back into "A123A".
            var humanReadableValue = showChecksum ? barcodeValue : barcodeValue.Remove(barcodeValue.Length - 2, 1);
            // Without a rendered checksum the value has no check character, so the removal above
            // would drop a data character; the full value is shown instead.
            if (!renderChecksum)
            {
                humanReadableValue = barcodeValue;
            }

            Render(graphics, settings, barcodeValue, humanReadableValue);
        }

        private string GuardContent(string content)
        {
            // Empty or null content becomes just a start and stop pair.
            if (string.IsNullOrEmpty(content))
            {
                return "AA";
            }

            // Only missing guards are added, e.g. "B12" becomes "B12A" and "12" becomes "A12A".
            var guardedValue = new StringBuilder(content);

            if (!_guardCharacters.Contains(content[0]))
            {
                guardedValue.Insert(0, 'A');
            }

            if (!_guardCharacters.Contains(content[content.Length - 1]))
            {
                guardedValue.Append('A');
            }

            return guardedValue.ToString();
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.CODABAR;

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            var barcode1DSettings = (IBarcode1DSettings)settings;

            // PureBarcode stops ZXing from adding its own text; this class draws the text itself.
            var options = new EncodingOptions
            {
                Height = barcode1DSettings.BarcodeHeight,
                PureBarcode = true
            };

            return options;
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            var barcode1DSettings = (IBarcode1DSettings) settings;

            // Text band height is twelve modules, e.g. module size 2 gives 24; with ShowText off
            // it is 0.
            var textHeight = barcode1DSettings.ModuleSize*12;

            return new BarcodeInfoSet
            {
                RequestedWidth = barcode1DSettings.BarcodeWidth,
                RequestedHeight = barcode1DSettings.BarcodeHeight,
                InvertColors = barcode1DSettings.InvertColors.GetValueOrDefault(),
                ModuleSize = barcode1DSettings.ModuleSize,
                TextHeight = barcode1DSettings.ShowText ? textHeight : 0,
            };
        }

        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet, IBarcodeSettings settings, string text, double width)
        {
            // The as cast lets settings that are not 1D skip the text rather than throw.
            var barcode1DSettings = settings as IBarcode1DSettings;

            if ((barcode1DSettings == null) || !barcode1DSettings.ShowText)
            {
                return;
            }

            // Scale 1 is passed, so text is placed against the barcode at its requested size.
            _barcodeTextRenderer.Render(graphics, rectangles, text, barcodeInfoSet.ModuleSize, width, 1, barcodeInfoSet);
        }
    }
}
