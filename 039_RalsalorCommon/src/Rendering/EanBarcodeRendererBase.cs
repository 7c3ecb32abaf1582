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
    /// Renders EAN codes (EAN-13, EAN-8). The encoder always adds the check digit; the text shows it
    /// only when ShowChecksum is set.
    /// </summary>
    public abstract class EanBarcodeRendererBase : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IEnumerable<IBarcodeChecksumCalculator> _barcodeChecksumCalculators;
        private readonly IBarcodeTextRenderer _barcodeTextRenderer;

        protected EanBarcodeRendererBase(IBarcodeRectangleWriter barcodeRectangleWriter,
            IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers,
            IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter)
        {
            _barcodeChecksumCalculators = barcodeChecksumCalculators;
            // First throws when no text renderer supports the format, so a missing registration fails
            // at construction time.
            _barcodeTextRenderer = barcodeTextRenderers.First(a => a.IsSupported(BarcodeFormat));
        }

        protected abstract BarcodeType CodeType { get; }

        /// <summary>
        /// The number of digits without the check digit.
        /// </summary>
        protected abstract int CodeLength { get; }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == CodeType;
        }

        /// <summary>
        /// Only the first CodeLength digits are encoded; a check digit typed after them is
        /// replaced by the calculated one.
        /// </summary>
        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            var code = content.Substring(0, CodeLength);

            var barcodeSettings = (IBarcode1DSettings)settings;
            var checkSum = _barcodeChecksumCalculators.Single(calculator => calculator.IsSupported(settings)).Calculate(code);
            var codeValueToRender = barcodeSettings.ShowChecksum ? code + checkSum : code;

            base.Render(graphics, settings, code, codeValueToRender);
        }

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;

            // An EAN code has a fixed number of modules, so only the height is passed; the text is drawn
            // separately.
            return new EncodingOptions
            {
                Height = barcodeSettings.BarcodeHeight,
                PureBarcode = true
            };
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            var barcodeSettings = (IBarcode1DSettings)settings;

            return new BarcodeInfoSet
            {
                RequestedWidth = barcodeSettings.BarcodeWidth,
                RequestedHeight = barcodeSettings.BarcodeHeight,
                InvertColors = barcodeSettings.InvertColors ?? false,
                ModuleSize = barcodeSettings.ModuleSize,
                TextHeight = barcodeSettings.ShowText ? barcodeSettings.ModuleSize * 12 : 0
            };
        }

        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics,
            IList<BarcodeRectangle> rectangles,
            BarcodeInfoSet barcodeInfoSet,
            IBarcodeSettings settings,
            string text,
            double width)
        {
            var barcodeSettings = settings as IBarcode1DSettings;
            if (barcodeSettings == null || !barcodeSettings.ShowText) return;
            _barcodeTextRenderer.Render(graphics, rectangles, text, barcodeInfoSet.ModuleSize, width, 1.0d, barcodeInfoSet);
        }
    }
}
