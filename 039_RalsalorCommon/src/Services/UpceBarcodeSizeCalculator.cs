/*
 * Gives the size calculator base the UPC-E module count: the first 7 characters are encoded with
 * ZXing's UPCEWriter, and 10 is added on each side.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
	public class UpceBarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
	{
		private readonly UPCEWriter _writer = new UPCEWriter();

		private const int StandardCodeLength = 7;

		public override bool IsSupported(IBarcodeSettings settings)
		=> settings.CodeType == BarcodeType.CodeUpce && base.IsSupported(settings);

		protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
		{
			var code = codeValue.Substring(0, StandardCodeLength);

			var encodingRepresentation = _writer.encode(code);

			// The two 10s pad both sides; a 51-module encoding gives 71.
			return 10
				+ encodingRepresentation.Length
				+ 10;
		}
	}
}
