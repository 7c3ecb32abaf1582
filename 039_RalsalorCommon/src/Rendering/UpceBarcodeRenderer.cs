using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Common.Services;
using System.Collections.Generic;
using System.Linq;
using ZXing;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Renderer and recognizer barcodes of Upce type.
    /// </summary>
    public class UpceBarcodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        /// <summary>
        /// One calculator is chosen per call from this set by the settings code type.
        /// </summary>
        private readonly IEnumerable<IBarcodeChecksumCalculator> _barcodeChecksumCalculators;
        private readonly IBarcodeTextRenderer _barcodeTextRenderer;

        public UpceBarcodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter,
            IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers,
            IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter)
        {
            _barcodeChecksumCalculators = barcodeChecksumCalculators;
            // First throws when no text renderer supports UPC-E, so a missing registration fails
            // at construction time.
            _barcodeTextRenderer = barcodeTextRenderers.First(a => a.IsSupported(BarcodeFormat));
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.CodeUpce;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            // Content shorter than CodeUpceInfo.CodeLength makes Substring throw, and any
            // characters beyond it are ignored.
            var code = content.Substring(0, CodeUpceInfo.CodeLength);

            var barcodeSettings = (IBarcode1DSettings)settings;
            // Single throws when no calculator or more than one calculator supports these
            // settings.
            var checkSum = _barcodeChecksumCalculators.Single(calculator => calculator.IsSupported(settings)).Calculate(code);

            // Upce barcode standard is defined different from ZXing library.
            // For the Upce barcode, the zxing library ignores the checksum char.
            // To overcome this weakness, we enter the checksum explicitly.
            // There is Code field to store the text we have to render. Also there is another variable called codeValue to tell the GetBarCodeInfoSet function
            // to create the barcode grid and return the BarcodeInfoSet variable. So it doesn't matter that we pass the same code to the GetBarCodeInfoSet function.
            var codeValueToRender = barcodeSettings.ShowChecksum ? code + checkSum : code;
            // Only the digits without the check digit go to the encoder, while codeValueToRender
            // may also carry the computed check digit.
            var codeValue = code;

            base.Render(graphics, settings, codeValue, codeValueToRender);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.UPC_E;

        /// <summary>
        /// The settings must be IBarcode1DSettings, otherwise the cast throws.
        /// </summary>
        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;

            var encodingOptions = new EncodingOptions
            {
                // Multi formatting will increase the size of the barcode for height and width (specifically we have 2 lines,
                // one for main barcode that its height will multiplied by two, and another line for text barcode). We disable this automatic multiformatting
                // by explicitly set the height property. Another reason is that the width parameter is ignored and does not matter what we pass to it
                // because in Upce barcode has fixed codewords, therefore the barcode will not changed in the case of width.
                Height = barcodeSettings.BarcodeHeight,
                // This turns on the clean process of the barcode. The barcode will only contains the barcode graphic
                // and the human readable code e.g. Checksum character will not be included in the barcode. The default value is false.
                PureBarcode = true
            };

            return encodingOptions;
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;
            // The text height is 12 modules, for example module size 2 gives 24, or 0 when text is
            // hidden, which also stops the guard-bar extensions.
            var barCodeInfoSet = new BarcodeInfoSet
            {
                // The width of the barcodeSettings.BarcodeWidth is not usable because of static characteristics of Upce barcode format.
                // Upce Barcode has fixed number of bars and spaces, therefore barcode has fixed width.
                // The barcode will guaranteed to fit the region of BarcodeWidth, so we can set RequestedWidth to the BarcodeWidth property.
                RequestedWidth = barcodeSettings.BarcodeWidth,
                RequestedHeight = barcodeSettings.BarcodeHeight,
                InvertColors = barcodeSettings.InvertColors ?? false,
                ModuleSize = barcodeSettings.ModuleSize,
                TextHeight = barcodeSettings.ShowText ? barcodeSettings.ModuleSize * 12 : 0
            };

            return barCodeInfoSet;
        }

        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics,
            IList<BarcodeRectangle> rectangles,
            BarcodeInfoSet barcodeInfoSet,
            IBarcodeSettings settings,
            string text,
            double width)
        {
            var barcodeSettings = settings as IBarcode1DSettings;
            // Settings that are not 1D settings, or that hide the text, draw nothing.
            if (barcodeSettings == null || !barcodeSettings.ShowText) return;
            _barcodeTextRenderer.Render(graphics, rectangles, text, barcodeInfoSet.ModuleSize, width, 1.0d, barcodeInfoSet);
        }
    }
}
