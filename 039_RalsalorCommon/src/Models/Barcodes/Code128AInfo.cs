/*
 * Describes Code 128A barcodes. CheckValue returns NoContent for null or empty text, and otherwise
 * passes text whose character codes are all at or below 0x5F.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class Code128AInfo : BarcodeInfoBase, IBarcodeInfo
	{
		public BarcodeType BarcodeType => BarcodeType.Code128A;
		public string DefaultValue => "0000";
		public string PlaceholderValue => "09AZ";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			const int codeBLetterStart = 0x5F; // '_'
			// Control characters, digits, uppercase letters and '_' pass, while lowercase 'a'
			// (0x61) fails.
			return new BarcodeValidationResult(text.ToCharArray().All(x => x <= codeBLetterStart));
		}
	}
}
