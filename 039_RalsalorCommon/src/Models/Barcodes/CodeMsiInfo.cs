/*
 * Describes MSI barcodes. CheckValue returns NoContent for null or empty text, and other text
 * passes only if every character is a digit 0–9. So "0123456" passes, while "12-3" fails.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class CodeMsiInfo : BarcodeInfoBase, IBarcodeInfo
	{
		public BarcodeType BarcodeType => BarcodeType.CodeMsi;
		public string DefaultValue => "0000";
		public string PlaceholderValue => "0123456";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			return new BarcodeValidationResult(text.ToCharArray().All(x => x >= '0' && x <= '9'));
		}
	}
}
