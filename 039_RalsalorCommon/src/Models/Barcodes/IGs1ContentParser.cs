/*
 * GS1 parser contract in which the caller passes the separator for variable-length fields;
 * GroupSeparator exposes the parser's own separator, which Gs1QrCodeInfo passes back in.
 */
namespace Ralsalor.Common.Models.Barcodes
{
    public interface IGs1ContentParser
    {
        char GroupSeparator { get; }

        bool TryParse(string value, char variableLengthSeparator, out Gs1Content result);

        /// <summary>
        /// The overloads that take maximumDataLength add a length limit to parsing and validation.
        /// </summary>
        bool TryParse(string value, char variableLengthSeparator, int maximumDataLength, out Gs1Content result);

        IGs1BarcodeValidationResult Validate(string value, char variableLengthSeparator);

        IGs1BarcodeValidationResult Validate(string value, char variableLengthSeparator, int maximumDataLength);

        Gs1Content Parse(string value, char variableLengthSeparator);
    }
}
