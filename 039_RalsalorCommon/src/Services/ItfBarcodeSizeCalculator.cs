/*
 * Computes the width of an Interleaved 2 of 5 barcode in modules, including a margin of 10 on each
 * side.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class ItfBarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private readonly ITFWriter _writer = new ITFWriter();
        
        public override bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Code25Interleaved && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            var inputValue = codeValue;
            
            // A placeholder digit stands for the check digit. In ITF every digit has the same
            // width, so its value does not change the size.
            if(!doNotRenderChecksum)
            {
                inputValue += "0";
            }

            // ITF encodes digits in pairs, so an odd count gets a leading zero. For example,
            // "12345" with a checksum becomes "123450", and without one becomes "012345".
            if (inputValue.Length % 2 != 0)
            {
                inputValue = inputValue.Insert(0, "0");
            }
            
            var binaryCode = _writer.encode(inputValue);

            const int standardGreadNumber = 10;

            return standardGreadNumber + binaryCode.Length + standardGreadNumber;
        }
    }
}
