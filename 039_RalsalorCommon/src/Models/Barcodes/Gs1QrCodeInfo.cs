/*
 * Barcode info for the GS1 QR type that validates values by delegating to the injected GS1 parser,
 * passing that parser's own group separator.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
    public class Gs1QrCodeInfo : BarcodeInfoBase, IBarcodeInfo
    {
        private readonly IGs1ContentParser _gs1ContentParser;

        public Gs1QrCodeInfo(IGs1ContentParser gs1ContentParser)
        {
            _gs1ContentParser = gs1ContentParser;
        }

        public BarcodeType BarcodeType => BarcodeType.Gs1QrCode;

        public string DefaultValue => "(01)00000000000000";

        public string PlaceholderValue => "(01)09501101530003";

        /// <summary>
        /// The settings argument is ignored and the result comes entirely from the parser, so a
        /// null parser given to the constructor throws here.
        /// </summary>
        public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
        {
            return _gs1ContentParser.Validate(text, _gs1ContentParser.GroupSeparator);
        }
    }
}
