/*
 * Parses a GS1 QR string into Gs1Content without a separator argument.
 */
namespace Ralsalor.Common.Models.Barcodes
{
    public interface IGs1QrCodeContentParser
    {
        Gs1Content Parse(string value);
    }
}
