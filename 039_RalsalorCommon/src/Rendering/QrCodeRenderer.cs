/*
 * Renders QR codes through the shared barcode renderer base and handles only the QrCode type.
 * Encoding options come from whichever injected options builder accepts the settings; with the
 * auto and specific builders, that depends on whether Version is 0 or positive. The info set
 * passes the requested size, a null-as-false inversion flag and the module size on to layout.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using ZXing;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    public class QrCodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IEnumerable<IEncodingOptionsBuilder> _optionsBuilders;

        public QrCodeRenderer(
            IEnumerable<IEncodingOptionsBuilder> optionsBuilders,
            IBarcodeRectangleWriter barcodeRectangleWriter)
            : base(barcodeRectangleWriter)
        {
            _optionsBuilders = optionsBuilders;
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.QrCode;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            base.Render(graphics, settings, content, string.Empty);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.QR_CODE;

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            // Single requires exactly one matching builder. If none matches, for example a
            // negative Version with only the two version-based builders registered, or if more
            // than one matches, it throws InvalidOperationException.
            var encodingOptionsBuilder = _optionsBuilders.Single(builder => builder.IsSupported(settings));

            return encodingOptionsBuilder.BuildFor(settings);
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            var componentSettings = (IQrCodeSettings)settings;

            return new BarcodeInfoSet
            {
                RequestedHeight = componentSettings.BarcodeHeight,
                RequestedWidth = componentSettings.BarcodeWidth,
                InvertColors = componentSettings.InvertColors.GetValueOrDefault(),
                ModuleSize = componentSettings.ModuleSize
            };
        }

        /// <summary>
        /// Empty, so no human-readable text is drawn for QR codes.
        /// </summary>
        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet, IBarcodeSettings settings, string text, double width)
        {
        }
    }
}
