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
		/// Default and placeholder start and end with 'A', which the check below admits as start/stop
		/// characters alongside digits and the listed symbols.
		/// </summary>
		public string DefaultValue => "A0000A";
		public string PlaceholderValue => "A012345A";

		public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
		{
			if (string.IsNullOrEmpty(text))
				return BarcodeValidationResult.NoContentFault;

			// Start/stop letters A-D are accepted at the first and last positions, so text like "A0000A" passes this check.
			return new BarcodeValidationResult(text.Select((x, i) => (i == 0 || i == text.Length - 1) && x >= 'A' && x <= 'D' || _specialCharacters.Contains(x) || x >= '0' && x <= '9').All(ok => ok));
		}
	}
}
