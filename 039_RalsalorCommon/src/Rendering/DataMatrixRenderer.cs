/*
 * Renders plain Data Matrix symbols through the shared renderer base. The encoder options come
 * from whichever registered builder accepts the settings, and the size data comes from the
 * requested width and height. No human-readable text is passed on or drawn.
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
    /// <summary>
    /// Draws plain Data Matrix codes; the symbol size comes from the registered
    /// IEncodingOptionsBuilder instances.
    /// </summary>
    public class DataMatrixRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        /// <summary>
        /// These are the candidates for building encoder options; the auto and specific builders
        /// are told apart by whether both versions are set.
        /// </summary>
        private readonly IEnumerable<IEncodingOptionsBuilder> _optionsBuilders;

        public DataMatrixRenderer(
            IEnumerable<IEncodingOptionsBuilder> optionsBuilders,
            IBarcodeRectangleWriter barcodeRectangleWriter)
            : base(barcodeRectangleWriter)
        {
            _optionsBuilders = optionsBuilders;
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.DataMatrix;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            // The text argument is empty, so the bars alone carry the content.
            base.Render(graphics, settings, content, string.Empty);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.DATA_MATRIX;

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            // Exactly one builder must match; the auto and specific builders exclude each other.
            return _optionsBuilders.Single(builder => builder.IsSupported(settings)).BuildFor(settings);
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            // The cast throws for settings that are not Data Matrix settings.
            var dataMatrixSettings = (IDataMatrixSettings)settings;

            // Module size and text height are not set here, because no text band is drawn for this
            // code.
            return new BarcodeInfoSet
            {
                RequestedHeight = dataMatrixSettings.BarcodeHeight,
                RequestedWidth = dataMatrixSettings.BarcodeWidth,
                InvertColors = dataMatrixSettings.InvertColors ?? false
            };
        }

        /// <summary>
        /// Data Matrix codes print no human-readable text.
        /// </summary>
        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet, IBarcodeSettings settings, string text, double width)
        {
        }
    }
}
