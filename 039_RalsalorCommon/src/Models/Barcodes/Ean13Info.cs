/*
 * Describes EAN-13 barcodes on top of the checksum base. The inherited CheckLength accepts 12 or
 * 13 characters, and CheckChecksum checks the thirteenth against the calculated checksum.
 * CheckValue returns NoContent for null or empty text and otherwise requires all digits, with no
 * rule for the first digit.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Rendering;

namespace Ralsalor.Common.Models.Barcodes
{
	public class Ean13Info : BarcodeInfoWithChecksumCalculationBase, IBarcodeInfo
	{
		public Ean13Info(IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators) : base(barcodeChecksumCalculators)
		{
		}

		public static readonly int CodeLength = 12;
		public static readonly int CodeLengthWithChecksum = 13;

		public BarcodeType BarcodeType => BarcodeType.Ean13;
		public string DefaultValue => "000000000000";
		public string PlaceholderValue => "012345678912";

		protected override int StandardCodeLength => CodeLength;
		protected override int StandardCodeLengthWithChecksum => CodeLengthWithChecksum;

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			return new BarcodeValidationResult(text.ToCharArray().All(x => x >= '0' && x <= '9'));
		}
	}
}
