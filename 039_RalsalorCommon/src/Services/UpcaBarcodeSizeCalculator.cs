/*
 * Gives the size calculator base the UPC-A module count, encoding the first 11 characters with
 * ZXing's UPCAWriter and returning the encoded width. The MARGIN hint of 10 is passed to the
 * encoder with each call.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
	public class UpcaBarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
	{
		private readonly UPCAWriter _writer = new UPCAWriter();
		private readonly Dictionary<EncodeHintType, object> _hints = new Dictionary<EncodeHintType, object>
		{
			[EncodeHintType.MARGIN] = 10
		};

		private const int StandardCodeLength = 11;

		public override bool IsSupported(IBarcodeSettings settings)
		=> settings.CodeType == BarcodeType.CodeUpca && base.IsSupported(settings);

		protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
		{
			// Substring throws ArgumentOutOfRangeException for values shorter than 11 characters,
			// and any characters past the 11th are ignored.
			var code = codeValue.Substring(0, StandardCodeLength);

			// With requested width 0 and height 1, the result width is the encoder's own width for
			// the code and margin.
			var encoding = _writer.encode(code, BarcodeFormat.UPC_A, 0, 1, _hints);

			return encoding.Width;
		}
	}
}
