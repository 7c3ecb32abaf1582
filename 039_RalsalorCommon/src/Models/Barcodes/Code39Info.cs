/*
 * Describes Code 39 barcodes. Null or empty text yields NoContent, and other text passes only if
 * each character is in the allowed set.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class Code39Info : BarcodeInfoBase, IBarcodeInfo
	{
		private readonly char[] _specialCharacters = { ' ', '$', '%', '+' };

		public BarcodeType BarcodeType => BarcodeType.Code39;
		public string DefaultValue => "0000";
		public string PlaceholderValue => "09AZ";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			// The range '-'..'9' covers '-', '.', '/' and the digits. Together with the special
			// set and A–Z, this allows uppercase letters, digits, space and - . / $ + %. So
			// "AB-12" passes and "ab" fails.
			return new BarcodeValidationResult(text.ToCharArray().All(x => _specialCharacters.Contains(x) || x >= '-' && x <= '9' || IsUpperCaseLetter(x)));
		}

		private static bool IsUpperCaseLetter(char x) => x >= 'A' && x <= 'Z';
	}
}
