/*
 * Shared length and checksum checks for fixed-length barcodes. Subclasses supply a base length and
 * a length one character longer that ends in a check character. CheckLength accepts exactly those
 * two lengths. CheckChecksum accepts base-length text as it is and rejects any other length except
 * the longer one. For the longer length, it recalculates the check character from the leading
 * base-length characters.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Rendering;

namespace Ralsalor.Common.Models.Barcodes
{
	public abstract class BarcodeInfoWithChecksumCalculationBase
	{
		private readonly IEnumerable<IBarcodeChecksumCalculator> _barcodeChecksumCalculators;

		protected BarcodeInfoWithChecksumCalculationBase(IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
		{
			_barcodeChecksumCalculators = barcodeChecksumCalculators;
		}

		protected abstract int StandardCodeLength { get; }
		protected abstract int StandardCodeLengthWithChecksum { get; }
		public bool CheckLength(string text) => text.Length == StandardCodeLength || text.Length == StandardCodeLengthWithChecksum;

		public virtual bool CheckChecksum(string text, IBarcodeSettings settings)
		{
			if (text.Length == StandardCodeLength)
			{
				return true;
			}

			if (text.Length != StandardCodeLengthWithChecksum)
			{
				return false;
			}

			// Single throws unless exactly one injected calculator supports the given settings, so
			// the set needs exactly one match for each settings kind.
			var checksumCalculator = _barcodeChecksumCalculators.Single(calculator => calculator.IsSupported(settings));
			var checksum = checksumCalculator.Calculate(text.Substring(0, StandardCodeLength));
			// Only the first character of the calculated checksum is compared. For example, a
			// 13-character EAN-13 text sends characters 0–11 to the calculator, and the
			// calculator's first character must equal text[12].
			return checksum[0] == text[StandardCodeLength];
		}
	}
}
