/*
 * Groups the text runs of one line and fixes the line's box at construction. The runs' offsets
 * must already be set, since later changes are not picked up. An empty sequence throws at this[0].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Enums;

namespace Ralsalor.Common.Models
{
	public class TextLineInformation : List<ITextInformation>, ITextLineInformation
	{
		public double X { get; }
		public double Y { get; }
		public double Width { get; }
		public double Height { get; }

		public TextLineInformation(IEnumerable<ITextInformation> enumerable, bool useBoundingBox) : base(enumerable)
		{
			X = this[0].X;
			// A run's adjusted top is Y plus ScriptOffset minus BaselineOffset. For example, Y 10,
			// ScriptOffset 2 and BaselineOffset 3 give 9.
			Y = this.Min(information => information.Y + information.ScriptOffset - information.BaselineOffset);
			Width = this.Sum(information => information.InlineWidth);

			var baseline = this.Min(information => information.Y + information.ScriptOffset - information.BaselineOffset);
			var maximumVerticalSpan = this.Max(MaximumVerticalSpan);
			// For example, tops 9 and 10 with bottoms 20 and 22 give a height of 22 − 9 = 13.
			Height = maximumVerticalSpan - baseline;

			// With bounding boxes, the width loses the first run's X and the space right of the
			// last run, which is its reserved width minus its X and width.
			if (useBoundingBox)
			{
				var leftOffset = this[0].X;
				var rightOffset = this[Count - 1].ReservedSize.Width - this[Count - 1].X - this[Count - 1].Width;
				Width -= leftOffset;
				Width -= rightOffset;
			}
			else if (Count > 1 && this[Count - 1].Type.HasFlag(TextTypes.Symbol))
			{
				// Without bounding boxes, a trailing symbol on a multi-run line trims its bounding
				// box's X from the width.
				Width -= this[Count - 1].BoundingBox.X;
			}
		}

		private static double MaximumVerticalSpan(ITextInformation information) => information.Y + information.Height - information.BaselineOffset + information.ScriptOffset;
	}
}
