/*
 * Parses GS1 content for QR codes with the group separator between elements, then asks the ZXing
 * QR encoder which mode it would pick. When the chosen mode is alphanumeric, each '%' in the
 * encoded value is doubled. Invalid input throws from the inner Parse.
 */
using ZXing.QrCode.Internal;

namespace Ralsalor.Common.Models.Barcodes
{
    public class Gs1QrCodeContentParser : IGs1QrCodeContentParser
    {
        private readonly IGs1ContentParser _gs1ContentParser;

        public Gs1QrCodeContentParser(IGs1ContentParser gs1ContentParser)
        {
            _gs1ContentParser = gs1ContentParser;
        }

        public Gs1Content Parse(string value)
        {
            var result = _gs1ContentParser.Parse(value, _gs1ContentParser.GroupSeparator);
            if (Encoder.chooseMode(result.EncodedValue) == Mode.ALPHANUMERIC)
            {
                return new Gs1Content(result.EncodedValue.Replace("%", "%%"), result.HumanReadableValue);
            }

            return result;
        }
    }
}
