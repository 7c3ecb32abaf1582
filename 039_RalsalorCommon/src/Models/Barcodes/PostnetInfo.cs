/*
 * Barcode info for Postnet: a value passes only if every character is an ASCII digit and its
 * length is 5, 6, 9 or 11; null or empty input gets NoContentFault.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Linq;

namespace Ralsalor.Common.Models.Barcodes
{
    public class PostnetInfo : BarcodeInfoBase, IBarcodeInfo
    {
        private readonly int[] _possibleLengths = {5, 6, 9, 11};
        public BarcodeType BarcodeType => BarcodeType.Postnet;

        public string DefaultValue => "00000";

        public string PlaceholderValue => "12345";

        public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
        {
            if (string.IsNullOrEmpty(text))
            {
                return BarcodeValidationResult.NoContentFault;
            }

            // For example, "1234" fails on length, "12345" passes, and "1234a" fails the digit
            // test; settings is not read.
            return new BarcodeValidationResult(_possibleLengths.Contains(text.Length) && text.ToCharArray().All(x => x >= '0' && x <= '9'));
        }
    }
}
