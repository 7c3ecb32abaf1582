/*
 * Describes EAN-8 barcodes on top of the checksum base. The inherited CheckLength accepts 7 or 8
 * characters, and CheckChecksum checks the eighth against the calculated checksum. CheckValue
 * returns NoContent for null or empty text and otherwise requires only digits, whatever the
 * length.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Rendering;

namespace Ralsalor.Common.Models.Barcodes
{
	public class Ean8Info : BarcodeInfoWithChecksumCalculationBase, IBarcodeInfo
	{
		public Ean8Info(IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators) : base(barcodeChecksumCalculators)
		{
		}

		public static readonly int CodeLength = 7;
		public static readonly int CodeLengthWithChecksum = 8;

		public BarcodeType BarcodeType => BarcodeType.Ean8;
		public string DefaultValue => "0000000";
		public string PlaceholderValue => "0123456";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			return new BarcodeValidationResult(text.ToCharArray().All(x => x >= '0' && x <= '9'));
		}

		protected override int StandardCodeLength => CodeLength;
		protected override int StandardCodeLengthWithChecksum => CodeLengthWithChecksum;
	}
}
