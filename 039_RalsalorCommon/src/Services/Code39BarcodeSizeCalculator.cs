/*
 * Estimates Code 39 module counts from ZXing's Code39Writer output, plus a fixed extra per
 * character and quiet zones of 10 modules on each side.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Code 39 bar count for both plain and extended variants, with quiet zones on both sides.
    /// </summary>
    public class Code39BarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private const int SpecialCharactersCount = 2;

        private const int WideBarsInCharacterCount = 3;

        private readonly Code39Writer _writer = new Code39Writer();

        public override bool IsSupported(IBarcodeSettings settings)
        {
            return (settings.CodeType == BarcodeType.Code39 || 
                    settings.CodeType == BarcodeType.Code39Extended) && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            string barcodeContent = codeValue;
            if (!doNotRenderChecksum)
            {
                // Appending one character makes the count include a checksum character when one is
                // rendered.
                barcodeContent += "A";
            }

            // Three modules are added per character, including two extra characters. For example,
            // "AB" with the checksum becomes "ABA", which adds (2 + 3) * 3 = 15 to the encoded
            // length.
            int barsQuantity = _writer.encode(barcodeContent).Length + (SpecialCharactersCount + barcodeContent.Length) * WideBarsInCharacterCount;

            return QuietSpaceBarsCount + barsQuantity + QuietSpaceBarsCount;
        }
    }
}
