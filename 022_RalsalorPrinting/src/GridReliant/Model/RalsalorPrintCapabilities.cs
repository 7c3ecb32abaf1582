using Ralsalor.Printing.Models;
using System.Linq;
using System.Printing;

namespace Ralsalor.Printing.GridReliant.Model
{
	public class RalsalorPrintCapabilities : IRalsalorPrintCapabilities
	{
		private readonly double? _orientedPageMediaHeight;

		private readonly double? _orientedPageMediaWidth;

		private readonly double? _originHeight;

		private readonly double? _originWidth;

		private readonly bool _supportsA4;

		private readonly bool _supportsCards;

		public RalsalorPrintCapabilities(PrintCapabilities capabilities)
		{
			// Only the ISO A4 and the credit card entries count. Null capabilities or neither entry
			// leaves both flags false and every size and origin null.
			PageMediaSize a4MediaSize = (capabilities != null) ? capabilities.PageMediaSizeCapability.FirstOrDefault((PageMediaSize p) => p.PageMediaSizeName == PageMediaSizeName.ISOA4) : null;
			PageMediaSize cardMediaSize = (capabilities != null) ? capabilities.PageMediaSizeCapability.FirstOrDefault((PageMediaSize p) => p.PageMediaSizeName == PageMediaSizeName.CreditCard) : null;
			_supportsCards = !(cardMediaSize is null);
			// The A4 entry wins when the queue has both.
			PageMediaSize pageMediaSize = a4MediaSize ?? cardMediaSize;
			PageImageableArea pageImageableArea = capabilities?.PageImageableArea;
			if (!(pageMediaSize is null))
			{
				_supportsA4 = !(a4MediaSize is null);
				// These are the width and height the driver reports for its A4 (or card) entry.
				_orientedPageMediaHeight = pageMediaSize.Height;
				_orientedPageMediaWidth = pageMediaSize.Width;
				// The imageable area may be absent, so the origins can be null even when A4 is
				// supported.
				_originHeight = pageImageableArea?.OriginHeight;
				_originWidth = pageImageableArea?.OriginWidth;
			}
		}

		public double? OrientedPageMediaHeight => _orientedPageMediaHeight;

		public double? OrientedPageMediaWidth => _orientedPageMediaWidth;

		public double? OriginHeight => _originHeight;

		public double? OriginWidth => _originWidth;

		public bool SupportsA4 => _supportsA4;

		public bool SupportsCards => _supportsCards;
	}
}
