/*
 * Describes UPC-A barcodes on top of the checksum base. The inherited CheckLength accepts 11 or 12
 * characters, and CheckChecksum verifies the twelfth character through the injected calculators.
 * CheckValue itself checks only content, at any length.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Rendering;

namespace Ralsalor.Common.Models.Barcodes
{
	public class CodeUpcaInfo : BarcodeInfoWithChecksumCalculationBase, IBarcodeInfo
	{
		public CodeUpcaInfo(IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators) : base(barcodeChecksumCalculators)
		{
		}

		public static readonly int CodeLength = 11;
		public static readonly int CodeLengthWithChecksum = 12;

		public BarcodeType BarcodeType => BarcodeType.CodeUpca;
		public string DefaultValue => "00000000000";
		public string PlaceholderValue => "01234567891";

		protected override int StandardCodeLength => CodeLength;
		protected override int StandardCodeLengthWithChecksum => CodeLengthWithChecksum;

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			// Text must start with 0 or 1 and be all digits. So "01234567891" passes, while
			// "21234567891" fails on its first digit.
			return new BarcodeValidationResult((text[0] == '0' || text[0] == '1') && text.ToCharArray().All(x => x >= '0' && x <= '9'));
		}
	}
}
