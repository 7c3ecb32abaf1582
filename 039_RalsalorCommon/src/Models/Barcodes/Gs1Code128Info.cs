/*
 * Describes the GS1 Code 128 barcode type and passes value checks to the injected Code 128 parser,
 * ignoring the settings argument. The default value is raw text and the placeholder is bracketed;
 * both are accepted, because the parser chooses the form by a leading '('.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
    public class Gs1Code128Info : BarcodeInfoBase, IBarcodeInfo
    {
        private readonly IGs1Code128ContentParser _gs1Code128ContentParser;

        public Gs1Code128Info(IGs1Code128ContentParser gs1Code128ContentParser)
        {
            _gs1Code128ContentParser = gs1Code128ContentParser;
        }

        public BarcodeType BarcodeType => BarcodeType.Gs1Code128;

        public string DefaultValue => "0100000000000000";

        public string PlaceholderValue => "(01)09501101530003";

        public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
        {
            return _gs1Code128ContentParser.Validate(text);
        }
    }
}
