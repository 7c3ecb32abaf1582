/*
 * Holds two get-only strings: the encoded element string with separators, and its bracketed
 * human-readable form.
 */
namespace Ralsalor.Common.Models.Barcodes
{
    public partial class Gs1Content
    {
        public Gs1Content(string encodedValue, string humanReadableValue)
        {
            EncodedValue = encodedValue;
            HumanReadableValue = humanReadableValue;
        }

        public string EncodedValue { get; }

        public string HumanReadableValue { get; }
    }
}
