/*
 * Describes Data Matrix codes. CheckValue returns NoContent for null or empty text, and other text
 * passes when every character code is at most 0xFF. So "09AZaz" passes, while '€' (0x20AC) fails.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class DataMatrixInfo : BarcodeInfoBase, IBarcodeInfo
	{
		public BarcodeType BarcodeType => BarcodeType.DataMatrix;
		public string DefaultValue => "0000";
		public string PlaceholderValue => "09AZaz";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			const int asciiLimit = 0xFF;
			return new BarcodeValidationResult(text.ToCharArray().All(x => x <= asciiLimit));
		}
	}
}
