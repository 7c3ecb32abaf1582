/*
 * Describes Code 128C barcodes. CheckValue returns NoContent for null or empty text. Other text
 * passes only if it has an even number of characters and all are digits, so "1234" passes, "123"
 * fails on length and "12a4" fails on content.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class Code128CInfo : BarcodeInfoBase, IBarcodeInfo
	{
		public BarcodeType BarcodeType => BarcodeType.Code128C;
		public string DefaultValue => "0000";
		public string PlaceholderValue => "123456";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			var charactersOnly = text.ToCharArray();
			return new BarcodeValidationResult(charactersOnly.Length % 2 == 0 && charactersOnly.All(x => x >= '0' && x <= '9'));
		}
	}
}
