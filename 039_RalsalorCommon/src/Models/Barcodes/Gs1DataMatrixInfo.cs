/*
 * Describes the GS1 Data Matrix barcode type and checks values with the shared content parser. The
 * parser's group separator serves as the variable-length separator, and the two-argument Validate
 * applies no total length limit. The settings argument is not used.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
    public class Gs1DataMatrixInfo : BarcodeInfoBase, IBarcodeInfo
    {
        private readonly IGs1ContentParser _gs1ContentParser;

        public Gs1DataMatrixInfo(IGs1ContentParser gs1ContentParser)
        {
            _gs1ContentParser = gs1ContentParser;
        }

        public BarcodeType BarcodeType => BarcodeType.Gs1DataMatrix;

        public string DefaultValue => "(01)00000000000000";

        public string PlaceholderValue => "(01)09501101530003";

        public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
        {
            return _gs1ContentParser.Validate(text, _gs1ContentParser.GroupSeparator);
        }
    }
}
