/*
 * Wraps the injected GS1 content parser for Code 128 content. Every call passes it 'ñ' as the
 * separator written between variable-length elements, plus a limit of 48 code-and-data characters.
 * TryParse copies the result into a new Gs1Content, Parse turns a failure into ArgumentException,
 * and Validate returns the inner result unchanged.
 */
namespace Ralsalor.Common.Models.Barcodes
{
    public class Gs1Code128ContentParser : IGs1Code128ContentParser
    {
        private const char Fnc1 = 'ñ';
        private const int MaximumDataLength = 48;

        private readonly IGs1ContentParser _gs1ContentParser;

        public Gs1Code128ContentParser(IGs1ContentParser gs1ContentParser)
        {
            _gs1ContentParser = gs1ContentParser;
        }

        public Gs1Content Parse(string value)
        {
            if (TryParse(value, out var result))
            {
                return result;
            }

            throw new System.ArgumentException("Invalid GS1 Code 128 content.", nameof(value));
        }

        public bool TryParse(string value, out Gs1Content result)
        {
            if (_gs1ContentParser.TryParse(value, Fnc1, MaximumDataLength, out var gs1Content))
            {
                result = new Gs1Content(gs1Content.EncodedValue, gs1Content.HumanReadableValue);
                return true;
            }

            result = null;
            return false;
        }

        public IGs1BarcodeValidationResult Validate(string value)
        {
            return _gs1ContentParser.Validate(value, Fnc1, MaximumDataLength);
        }
    }
}
