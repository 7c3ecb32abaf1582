/*
 * Combines line layouts into one block. Width is the widest line and height is the sum of line
 * heights. When bounding boxes are used, a gap of one fifth of the font size is added between
 * lines. Empty input throws at Max.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Common.Models
{
	public class TextLinesInformation : List<ITextLineInformation>, ITextLinesInformation
	{
		public double Width { get; set; }
		public double Height { get; set; }
		public double Interline { get; set; }

		public double CalculateActualToReservedRatio()
		{
			// Reserved height adds each line's tallest reserved run. For example, an actual height
			// of 40 over a reserved height of 50 gives 0.8.
			var reservedHeight = this.Sum(line => line.Max(text => text.ReservedSize.Height));
			return Height / reservedHeight;
		}

		public TextLinesInformation(IEnumerable<ITextLineInformation> enumerable, double fontSize, bool useBoundingBox) : base(enumerable)
		{
			var width = this.Max(x => x.Width);
			Interline = useBoundingBox ? fontSize * 0.2 : 0;

			Width = width;
			Height = this.Sum(x => x.Height);
			if (useBoundingBox)
			{
				// N lines have N − 1 gaps. For example, 3 lines at font size 10 add 2 × 2 = 4.
				Height += (Count - 1) * Interline;
			}
		}

		public TextLinesInformation(IEnumerable<ITextLineInformation> enumerable) : base(enumerable)
		{
			Width = this.Max(x => x.Width);
			Height = this.Sum(x => x.Height);
		}
	}
}
