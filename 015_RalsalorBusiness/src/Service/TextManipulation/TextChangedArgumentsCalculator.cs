/*
 * Classifies how a text change, given as a start offset and a length, overlaps one inline's
 * absolute range from AbsoluteStartPosition to AbsoluteEndPosition, and measures that overlap. The
 * public removal methods pass RemovedLength plus a caller-supplied offset. The addition methods
 * pass AddedLength with offset 0 and reuse the same removal predicates. The three predicates
 * exclude one another: left and full both require the change to start at or before the inline
 * start and differ on whether it reaches the end, while right requires it to start after the
 * start. A change lying strictly inside the inline matches none of them.
 */
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;

namespace Ralsalor.Business.Service.TextManipulation
{
	public class TextChangedArgumentsCalculator : ITextChangedArgumentsCalculator
	{
		public bool IsRightPartOnlyRemoved(TextChangeParams change, InlineDataModel dataModel, int offset)
		{
			return IsRightPartOnlyRemoved(change.Offset, change.RemovedLength, dataModel, offset);
		}

		public bool IsLeftPartOnlyRemoved(TextChangeParams change, InlineDataModel dataModel, int offset)
		{
			return IsLeftPartOnlyRemoved(change.Offset, change.RemovedLength, dataModel, offset);
		}

		public bool IsFullInlineRemoved(TextChangeParams change, InlineDataModel dataModel, int offset)
		{
			return IsFullInlineRemoved(change.Offset, change.RemovedLength, dataModel, offset);
		}

		public int CalculateRelativeRemovedLengthFor(TextChangeParams change, Core.ViewModels.MarkerComponents.IAbsolutePositionModel dataModel, int offset)
		{
			return CalculateInlineTextLengthFor(change.Offset, change.RemovedLength, dataModel, offset);
		}

		public bool IsFromLeftInlineAdded(TextChangeParams change, Core.ViewModels.MarkerComponents.ITextBoxRunViewModel inline)
		{
			return IsLeftPartOnlyRemoved(change.Offset, change.AddedLength, inline, 0);
		}

		public bool IsFromRightInlineAdded(TextChangeParams change, Core.ViewModels.MarkerComponents.ITextBoxRunViewModel inline)
		{
			return IsRightPartOnlyRemoved(change.Offset, change.AddedLength, inline, 0);
		}

		public bool IsFullInlineAdded(TextChangeParams change, Core.ViewModels.MarkerComponents.ITextBoxRunViewModel inline)
		{
			return IsFullInlineRemoved(change.Offset, change.AddedLength, inline, 0);
		}

		public int CalculateRelativeAddedLengthFor(TextChangeParams change, Core.ViewModels.MarkerComponents.IAbsolutePositionModel inline)
		{
			return CalculateInlineTextLengthFor(change.Offset, change.AddedLength, inline, 0);
		}

		/// <summary>
		/// True when the last touched position, start + length - 1, reaches AbsoluteEndPosition.
		/// With start 10 and end 15, a change at 10 of length 6 touches 10 through 15 and
		/// qualifies.
		/// </summary>
		private static bool IsFullInlineRemoved(int changeOffset, int changeRemovedLength, Core.ViewModels.MarkerComponents.IAbsolutePositionModel dataModel, int offset)
		{
			return changeOffset + offset <= dataModel.AbsoluteStartPosition
				&& !(changeOffset + offset + changeRemovedLength - 1 < dataModel.AbsoluteEndPosition);
		}

		/// <summary>
		/// With start 10 and end 15, a change at 8 of length 4 ends at 12, before 15, so only the
		/// left part goes.
		/// </summary>
		private static bool IsLeftPartOnlyRemoved(int changeOffset, int changeRemovedLength, Core.ViewModels.MarkerComponents.IAbsolutePositionModel dataModel, int offset)
		{
			return changeOffset + offset <= dataModel.AbsoluteStartPosition
				&& changeOffset + offset + changeRemovedLength < dataModel.AbsoluteEndPosition;
		}

		/// <summary>
		/// With start 10 and end 15, a change at 12 of length 3 ends at 15, so the right part goes;
		/// a change at 16 lies outside.
		/// </summary>
		private static bool IsRightPartOnlyRemoved(int changeOffset, int changeRemovedLength, Core.ViewModels.MarkerComponents.IAbsolutePositionModel dataModel, int offset)
		{
			return changeOffset + offset > dataModel.AbsoluteStartPosition
				&& changeOffset + offset <= dataModel.AbsoluteEndPosition
				&& !(changeOffset + offset + changeRemovedLength < dataModel.AbsoluteEndPosition);
		}

		/// <summary>
		/// Clips the change to the inline, measuring the left trim from
		/// AbsoluteContentStartPosition and the right trim from AbsoluteEndPosition. Take content
		/// start 11, end 16 and a change at 8 of length 10: first 10 - (11 - 8) = 7, then 7 - (18 -
		/// 16) = 5.
		/// </summary>
		private static int CalculateInlineTextLengthFor(int changeOffset, int changeRemovedLength, Core.ViewModels.MarkerComponents.IAbsolutePositionModel dataModel, int offset)
		{
			int forInlineStartPosition = changeOffset + offset;
			int forInlineEndPosition = forInlineStartPosition + changeRemovedLength;

			if (forInlineStartPosition <= dataModel.AbsoluteStartPosition)
			{
				changeRemovedLength -= dataModel.AbsoluteContentStartPosition - forInlineStartPosition;
			}

			if (forInlineEndPosition >= dataModel.AbsoluteEndPosition)
			{
				changeRemovedLength -= forInlineEndPosition - dataModel.AbsoluteEndPosition;
			}

			return changeRemovedLength;
		}
	}
}
