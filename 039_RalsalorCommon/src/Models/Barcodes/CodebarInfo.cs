using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
	public class CodebarInfo : BarcodeInfoBase, IBarcodeInfo
	{
		private readonly char[] _specialCharacters =  { ':', '/', '.', '+', '-', '$' };

		public BarcodeType BarcodeType => BarcodeType.Codebar;
		/// <summary>
		/// Default and placeholder start and end with 'A', yet the check below only admits digits
		/// and the listed symbols.
		/// </summary>
		public string DefaultValue => "A0000A";
		public string PlaceholderValue => "A012345A";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			// Letters are not in the accepted set, so text like "A0000A" fails this check.
			return new BarcodeValidationResult(text.ToCharArray().All(x => _specialCharacters.Contains(x) || x >= '0' && x <= '9'));
		}
	}
}
