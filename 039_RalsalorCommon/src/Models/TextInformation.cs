/*
 * Mutable layout record for one run of text, holding position, size, font, metrics and vertical
 * offsets. Update derives BaselineOffset for Symbol runs and ScriptOffset for Subscript runs, and
 * leaves the other offsets as they were set.
 */
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Common.Models
{
	public class TextInformation : ITextInformation
	{
		public TextTypes Type { get; set; }
		public TextPositions Position { get; set; }
		public IFontStyle FontStyle { get; set; }
		public IGraphicsRect ReservedSize { get; set; }
		public IGraphicsRect BoundingBox { get; set; }
		public IFontMetrics FontMetrics { get; set; }
		public IFontMetrics SymbolMetrics { get; set; }
		public double Width { get; set; }
		public double InlineWidth { get; set; }
		public double Height { get; set; }
		public double X { get; set; }
		public double Y { get; set; }
		public string Text { get; set; }
		public double BaselineOffset { get; set; }
		public double DiacriticsOffset { get; set; }
		public double ScriptOffset { get; set; }

		public void Update(bool useBoundingBox)
		{
			// Symbol runs need FontStyle, FontMetrics and SymbolMetrics set before this call, or
			// it throws.
			if (Type.HasFlag(TextTypes.Symbol))
			{
				// Font size in millimetres times MillimetersToDpiFactor gives the font size in
				// pixels. For example, 3 mm at factor 10 gives 30.
				var fontPixels = FontStyle.FontSizeInMm * (double)FontStyle.Resolution.MillimetersToDpiFactor;
				// The ascent difference between symbol and main metrics, scaled by that pixel
				// size, gives the shift. For example, ascents 0.9 and 0.8 at 30 give 3.
				BaselineOffset = (SymbolMetrics.AscentPixels - FontMetrics.AscentPixels) * fontPixels;
			}

			if (Type.HasFlag(TextTypes.Subscript))
			{
				// Subscript runs are offset by the full reserved height of the run.
				ScriptOffset = ReservedSize.Height;
			}
		}
	}
}
