/*
 * Describes Code 11 barcodes. CheckValue returns NoContent for null or empty text. Otherwise it
 * succeeds only if every character is a digit or a hyphen, so "12-34" passes and "12A" fails.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class Code11Info : BarcodeInfoBase, IBarcodeInfo
	{
		public BarcodeType BarcodeType => BarcodeType.Code11;
		public string DefaultValue => "0000";
		public string PlaceholderValue => "12345678";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			return new BarcodeValidationResult(text.ToCharArray().All(x => x == '-' || x >= '0' && x <= '9'));
		}
	}
}
