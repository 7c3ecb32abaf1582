/*
 * Renders GS1 DataMatrix symbols. The content is parsed with the parser's group separator, and
 * only the encoded value is passed to the shared base rendering, with an empty human-readable
 * text. Encoding options come from whichever registered builder accepts the settings, so symbol
 * sizing is chosen by those builders.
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
    public class Gs1DataMatrixRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IEnumerable<IEncodingOptionsBuilder> _optionsBuilders;
        private readonly IGs1ContentParser _gs1ContentParser;

        public Gs1DataMatrixRenderer(
            IEnumerable<IEncodingOptionsBuilder> optionsBuilders,
            IBarcodeRectangleWriter barcodeRectangleWriter,
            IGs1ContentParser gs1ContentParser) : base(barcodeRectangleWriter)
        {
            _optionsBuilders = optionsBuilders;
            _gs1ContentParser = gs1ContentParser;
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Gs1DataMatrix;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            var gs1Content = _gs1ContentParser.Parse(content, _gs1ContentParser.GroupSeparator);
            // The human-readable text is empty, and the override below draws nothing, so no text
            // appears under the symbol.
            Render(graphics, settings, gs1Content.EncodedValue, string.Empty);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.DATA_MATRIX;

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            // Single requires exactly one matching builder and throws if none or several match.
            var options = _optionsBuilders.Single(builder => builder.IsSupported(settings));

            return options.BuildFor(settings);
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings,
            string codeValue)
        {
            var dataMatrixSettings = (IDataMatrixSettings) settings;

            // Only size and colour inversion are set; no module size or text height is given for
            // this two-dimensional symbol.
            var standardInfoSet = new BarcodeInfoSet
            {
                RequestedHeight = dataMatrixSettings.BarcodeHeight,
                RequestedWidth = dataMatrixSettings.BarcodeWidth,
                InvertColors = dataMatrixSettings.InvertColors ?? false
            };

            return standardInfoSet;
        }

        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet, IBarcodeSettings settings, string text, double width)
        {
        }
    }
}
