/*
 * Parses or validates a GS1 string into Gs1Content; TryParse returns a bool alongside its out
 * result.
 */
namespace Ralsalor.Common.Models.Barcodes
{
    public interface IGs1Code128ContentParser
    {
        Gs1Content Parse(string value);

        bool TryParse(string value, out Gs1Content result);

        IGs1BarcodeValidationResult Validate(string value);
    }
}
