/*
 * Draws Code 128 barcodes (auto, A, B or C) through the shared base renderer. Render can first
 * append a checksum from the one matching calculator, then hands both the original and the
 * extended content to the base. The base calls back for ZXing encoding options, which force a code
 * set except for plain Code128, and for size data such as text height. The human-readable line is
 * drawn by a text renderer picked once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using ZXing;
using ZXing.Common;
using ZXing.OneD;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Common.Rendering
{
    public class Code128BarcodeRenderer : BarcodeRendererBase, IBarcodeRenderer
    {
        /// <summary>
        /// Picked in the constructor as the first renderer that supports CODE_128.
        /// </summary>
        private readonly IBarcodeTextRenderer _barcodeTextRenderer;
        /// <summary>
        /// Kept whole so each Render call can pick the calculator that matches that call's
        /// settings.
        /// </summary>
        private readonly IEnumerable<IBarcodeChecksumCalculator> _barcodeChecksumCalculators;

        /// <summary>
        /// Code128 maps to None so the encoder chooses code sets itself; the other variants force
        /// one code set.
        /// </summary>
        private readonly Dictionary<BarcodeType, Code128EncodingOptions.Codesets> _codeSetMap =
            new Dictionary<BarcodeType, Code128EncodingOptions.Codesets>
            {
                {BarcodeType.Code128, Code128EncodingOptions.Codesets.None},
                {BarcodeType.Code128A, Code128EncodingOptions.Codesets.A},
                {BarcodeType.Code128B, Code128EncodingOptions.Codesets.B},
                {BarcodeType.Code128C, Code128EncodingOptions.Codesets.C}
            };

        public Code128BarcodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter, IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers, IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter)
        {
            _barcodeChecksumCalculators = barcodeChecksumCalculators;
            // First throws InvalidOperationException when no text renderer supports CODE_128, so
            // construction fails instead of the first render.
            _barcodeTextRenderer = barcodeTextRenderers.First(a => a.IsSupported(BarcodeFormat));
        }

        /// <summary>
        /// These are exactly the four keys of _codeSetMap, so the lookup in
        /// GetBarCodeEncodingOptions succeeds for every supported setting.
        /// </summary>
        public bool IsSupported(IBarcodeSettings settings)
            => settings.CodeType == BarcodeType.Code128 || settings.CodeType == BarcodeType.Code128A || settings.CodeType == BarcodeType.Code128B || settings.CodeType == BarcodeType.Code128C;

        public void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution)
        {
            // Settings that are not IBarcode1DSettings throw InvalidCastException here.
            IBarcode1DSettings barcode1dSettings = (IBarcode1DSettings) settings;
            string checksemContent = content;

            if (barcode1dSettings.ShowChecksum)
            {
                // Exactly one calculator must match the settings' code type; Single throws if none
                // or more than one does.
                var checksum = _barcodeChecksumCalculators
                    .Single(calculator => calculator.IsSupported(settings))
                    .Calculate(content);

                checksemContent = content + checksum;
            }

            // Without ShowChecksum both content arguments are the same string.
            base.Render(graphics, settings, content, checksemContent);
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.CODE_128;

        /// <summary>
        /// Builds the ZXing options from the 1D settings; a code type outside the map throws
        /// KeyNotFoundException.
        /// </summary>
        protected override EncodingOptions GetBarCodeEncodingOptions(IComponentSettings settings)
        {
            IBarcode1DSettings barcode1dSettings = (IBarcode1DSettings) settings;
            var barcodeType = barcode1dSettings.CodeType;
            var codeset = _codeSetMap[barcodeType];

            var result = new Code128EncodingOptions
            {
                Height = barcode1dSettings.BarcodeHeight,
                PureBarcode = true
            };

            // For None, ForceCodeset is left unset, so the encoder picks code sets itself.
            if (codeset != Code128EncodingOptions.Codesets.None)
            {
                result.ForceCodeset = codeset;
            }

            return result;
        }  

        protected override BarcodeInfoSet GetBarCodeInfoSet(IComponentSettings settings, string codeValue)
        {
            IBarcode1DSettings barcode1DSettings = (IBarcode1DSettings) settings;
            // The text band is twelve modules tall; for example, ModuleSize 2 gives 24.
            var textHeight = barcode1DSettings.ModuleSize * 12;

            return new BarcodeInfoSet
            {
                RequestedWidth = barcode1DSettings.BarcodeWidth,
                RequestedHeight = barcode1DSettings.BarcodeHeight,
                InvertColors = barcode1DSettings.InvertColors.GetValueOrDefault(),
                ModuleSize = barcode1DSettings.ModuleSize,
                TextHeight = barcode1DSettings.ShowText ? textHeight : 0
            };
        }           

        public override void RenderHumanReadableInterpretation(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet, IBarcodeSettings settings, string text, double width)
        {
            // Unlike the direct casts elsewhere, settings of another type simply draw no text
            // here.
            var barcode1DSettings = settings as IBarcode1DSettings;

            if (barcode1DSettings == null || !barcode1DSettings.ShowText)
            {
                return;
            }

            _barcodeTextRenderer.Render(graphics, rectangles, text, barcodeInfoSet.ModuleSize, width, 1d, barcodeInfoSet);
        }
    }
}
