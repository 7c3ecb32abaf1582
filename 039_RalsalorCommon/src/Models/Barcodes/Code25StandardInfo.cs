/*
 * Describes standard 2 of 5 barcodes. Null or empty text yields NoContent, and other text passes
 * only if every character is a digit 0–9. So "012345" passes, while "01 23" fails on the space.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class Code25StandardInfo : BarcodeInfoBase, IBarcodeInfo
	{
		public BarcodeType BarcodeType => BarcodeType.Code25Standard;
		public string DefaultValue => "0000";
		public string PlaceholderValue => "012345";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			return new BarcodeValidationResult(text.ToCharArray().All(x => x >= '0' && x <= '9'));
		}
	}
}
