/*
 * Renders GS1 QR codes. The content is parsed by the GS1 QR parser, and only its encoded value is
 * passed to the shared base rendering, with an empty human-readable text. Encoding options come
 * from the single registered builder that accepts the settings.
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

namespace Ralsalor.Common.Rendering
{
    public class Gs1QrCodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IEnumerable<IEncodingOptionsBuilder> _optionsBuilders;
        private readonly IGs1QrCodeContentParser _gs1QrCodeContentParser;

        public Gs1QrCodeRenderer(
            IEnumerable<IEncodingOptionsBuilder> optionsBuilders,
            IBarcodeRectangleWriter barcodeRectangleWriter,
            IGs1QrCodeContentParser gs1QrCodeContentParser) : base(barcodeRectangleWriter)
        {
            _optionsBuilders = optionsBuilders;
            _gs1QrCodeContentParser = gs1QrCodeContentParser;
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Gs1QrCode;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            var gs1Content = _gs1QrCodeContentParser.Parse(content);
            // No human-readable text is passed, and the override below draws nothing.
            Render(graphics, settings, gs1Content.EncodedValue, string.Empty);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.QR_CODE;

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            // Throws if no registered builder, or more than one, accepts the settings; with the
            // auto builder alone, that means any settings with a nonzero Version.
            var options = _optionsBuilders.Single(builder => builder.IsSupported(settings));

            return options.BuildFor(settings);
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings,
            string codeValue)
        {
            var qrCodeSettings = (IQrCodeSettings) settings;

            // The module size is carried into the info set along with size and colour inversion;
            // no text height is set.
            var standardInfoSet = new BarcodeInfoSet
            {
                RequestedHeight = qrCodeSettings.BarcodeHeight,
                RequestedWidth = qrCodeSettings.BarcodeWidth,
                InvertColors = qrCodeSettings.InvertColors ?? false,
                ModuleSize = qrCodeSettings.ModuleSize
            };

            return standardInfoSet;
        }

        /// <summary>
        /// Left empty on purpose: QR codes are drawn without text.
        /// </summary>
        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet, IBarcodeSettings settings, string text, double width)
        {
        }
    }
}
