/*
 * Renders PDF417 symbols through the shared barcode renderer base, which takes the ZXing format,
 * encoding options and size information from the overrides here. The encoding options fix the
 * symbol to the configured rows and columns and derive its pixel size from those counts and the
 * dot size. The info set passes the requested size, the inversion flag and the dot size (as module
 * size) on for later layout.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using ZXing;
using ZXing.Common;
using ZXing.PDF417;
using ZXing.PDF417.Internal;

namespace Ralsalor.Common.Rendering
{
    public class Pdf417CodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        private readonly IPdf417StandardSizeCalculator _pdf417StandardSizeCalculator;

        /// <summary>
        /// Maps the integer error correction setting 0 to 8 onto ZXing's PDF417 levels. Any other
        /// value makes the indexer in GetBarCodeEncodingOptions throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<int, PDF417ErrorCorrectionLevel> _errorCorrectionLevelDictionary = new Dictionary
             <int, PDF417ErrorCorrectionLevel>
             {
                { 0, PDF417ErrorCorrectionLevel.L0 },
                { 1, PDF417ErrorCorrectionLevel.L1 },
                { 2, PDF417ErrorCorrectionLevel.L2 },
                { 3, PDF417ErrorCorrectionLevel.L3 },
                { 4, PDF417ErrorCorrectionLevel.L4 },
                { 5, PDF417ErrorCorrectionLevel.L5 },
                { 6, PDF417ErrorCorrectionLevel.L6 },
                { 7, PDF417ErrorCorrectionLevel.L7 },
                { 8, PDF417ErrorCorrectionLevel.L8 }
             };

        public Pdf417CodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter,
            IPdf417StandardSizeCalculator pdf417StandardSizeCalculator)
            : base(barcodeRectangleWriter)
        {
            _pdf417StandardSizeCalculator = pdf417StandardSizeCalculator;
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Pdf417;
        }

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            // Forwards to the base renderer with an empty string as the last argument; the
            // resolution parameter is not passed on.
            base.Render(graphics, settings, content, string.Empty);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.PDF_417;

        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            var pdf417Settings = settings as IPdf417Settings;

            var rows = pdf417Settings.BarcodeRows;
            var columns = pdf417Settings.BarcodeColumns;
            // Pixel height and width come from the standard size calculator for the fixed row and
            // column counts, so the encoded size follows the grid and DotSize rather than
            // BarcodeHeight or BarcodeWidth.
            var height = _pdf417StandardSizeCalculator.CalculateHeightFor(rows, pdf417Settings.DotSize);
            var width = _pdf417StandardSizeCalculator.CalculateWidthFor(columns, pdf417Settings.DotSize);

            // Dimensions takes minimum and maximum columns, then minimum and maximum rows. Passing
            // each count twice makes ZXing use exactly that grid, and Margin 0 adds no quiet zone.
            return new PDF417EncodingOptions
            {
                Height = height,
                Width = width,
                Dimensions = new Dimensions(columns, columns, rows, rows),
                Margin = 0,
                DisableECI = pdf417Settings.DisableEci,
                ErrorCorrection = _errorCorrectionLevelDictionary[pdf417Settings.ErrorCorrectionLevel],
            };
        }

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            var componentSettings = (IPdf417Settings)settings;

            // A null InvertColors counts as false, and DotSize also serves as the module size.
            return new BarcodeInfoSet
            {
                RequestedHeight = componentSettings.BarcodeHeight,
                RequestedWidth = componentSettings.BarcodeWidth,
                InvertColors = componentSettings.InvertColors.GetValueOrDefault(),
                ModuleSize = componentSettings.DotSize
            };
        }
        
        /// <summary>
        /// Left empty, so no human-readable text is drawn for PDF417.
        /// </summary>
        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet, IBarcodeSettings settings, string text, double width)
        {
        }
    }
}
