/*
 * Code 128 set C checksum calculator that claims only Code128C settings. It calls the base
 * calculation with code set 'C' and overrides SplitContent to cut the content into two-character
 * pairs.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class Code128CChecksumCalculator : Code128ChecksumCalculatorBase, IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code128C;
        }

        public string Calculate(string content)
        {
            return CalculateForCodeset('C', content);
        }

        protected override IEnumerable<string> SplitContent(string content)
        {
            var splitedContent = new List<string>();

            // Content needs an even length: "123456" gives "12", "34", "56", while an odd length
            // makes content[i + 1] throw.
            for (int i = 0; i < content.Length; i += 2)
            {
                splitedContent.Add($"{content[i]}{content[i + 1]}");
            }

            return splitedContent;
        }
    }
}
