/*
 * Describes Code 128B barcodes. After the NoContent check for null or empty text, a value passes
 * only if every character code lies in 0x20..0x7F inclusive. Printable ASCII such as "Az 9"
 * passes, while a tab (0x09) or 'é' (0xE9) fails.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class Code128BInfo : BarcodeInfoBase, IBarcodeInfo
	{
		public BarcodeType BarcodeType => BarcodeType.Code128B;
		public string DefaultValue => "0000";
		public string PlaceholderValue => "09AZaz";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			const int asciiStart = 0x20; // ' '
			const int codeBLetterEnd = 0x7F;
			return new BarcodeValidationResult(text.ToCharArray().All(x => x >= asciiStart && x <= codeBLetterEnd));
		}
	}
}
