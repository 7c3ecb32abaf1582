/*
 * Converts a text removal into a list of AbsoluteTextChange records, one for each affected inline,
 * each holding the inline's index, operation flags, previous and resulting text and a Position.
 * The injected calculator classifies each inline as losing its left part, its right part, all of
 * it or an inner segment. Positions are computed while a running baseOffset grows by what each
 * earlier record removed, so later records are placed as if the earlier removals had already
 * happened. NeedToMergeRemovedInlines decides whether CreateForMerged applies. That method trims
 * the first inline, removes the last one whole, then joins what remains of the last onto the
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Service.TextManipulation
{
	public class TextRemoveService : AddRemoveTextServiceBase, ITextRemoveService
	{
		private readonly ITextChangedArgumentsCalculator textChangedArgumentsCalculator;

		public TextRemoveService(ITextChangedArgumentsCalculator textChangedArgumentsCalculator)
		{
			this.textChangedArgumentsCalculator = textChangedArgumentsCalculator;
		}

		public bool NeedToMergeRemovedInlines(TextChangeParams change, IList<InlineDataModel> previousData, int globalOffset)
		{
			// A merge needs a first inline, a last inline and at least one inline between them, so
			// two or fewer never merge; a differing BaselineAlignment also keeps the ends
			// separate.
			if (previousData.Count <= 2)
			{
				return false;
			}

			InlineDataModel first = previousData.First();
			InlineDataModel last = previousData.Last();

			if (first.BaselineAlignment != last.BaselineAlignment)
			{
				return false;
			}

			bool isRightPartOnlyRemoved = textChangedArgumentsCalculator.IsRightPartOnlyRemoved(change, first, globalOffset);
			bool isLeftPartOnlyRemoved = textChangedArgumentsCalculator.IsLeftPartOnlyRemoved(change, last, globalOffset);

			// Merging requires the removal to start inside the first inline and end inside the
			// last.
			return isRightPartOnlyRemoved && isLeftPartOnlyRemoved;
		}

		public IList<AbsoluteTextChange> CreateFor(TextChangeParams textChange, IList<InlineDataModel> previousInlines, IList<InlineDataModel> previousInlinesInChangeRange, int globalOffset)
		{
			int baseOffset = globalOffset;
			List<AbsoluteTextChange> absoluteTextChanges = new List<AbsoluteTextChange>();
			
			foreach (InlineDataModel inline in previousInlinesInChangeRange)
			{
				AbsoluteTextChange absoluteTextChange = CreateFor(inline, previousInlines, textChange, globalOffset);

				if (absoluteTextChange == null)
				{
					continue;
				}

				// Example: with globalOffset 0, a first inline starting at 5 removed whole with 3
				// characters gets Position 4, and baseOffset becomes 5. A next inline starting at
				// 12 with a RelativeOffset of 0 then gets Position 11 - 5 = 6.
				absoluteTextChange.Position = AbsoluteInlineEndPositionFor(inline) - baseOffset + absoluteTextChange.RelativeOffset;

				absoluteTextChanges.Add(absoluteTextChange);
				baseOffset += CalculateActualOffsetFor(absoluteTextChange);
			}

			return absoluteTextChanges;
		}

		private static int AbsoluteInlineEndPositionFor(IAbsolutePositionModel inline)
		{
			// Returns the position just before the inline's AbsoluteStartPosition; the Position
			// formulas add a relative offset to this.
			return inline.AbsoluteStartPosition - 1;
		}

		private static int CalculateActualOffsetFor(AbsoluteTextChange absoluteTextChange)
		{
			// A whole-inline removal advances the running offset by two more than its text length,
			// while partial removals advance it by the removed length only.
			return absoluteTextChange.Operation.HasFlag(TextChangeOperations.WholeInline) ? (absoluteTextChange.RemovedLength + 2) : absoluteTextChange.RemovedLength;
		}

		public IList<AbsoluteTextChange> CreateForMerged(TextChangeParams textChange, IList<InlineDataModel> previousInlines, IList<InlineDataModel> previousInlinesInChangeRange, IList<AbsoluteTextChange> absoluteChanges, int globalOffset)
		{

			int baseOffset = globalOffset;
			List<AbsoluteTextChange> absoluteTextChanges = new List<AbsoluteTextChange>();
			
			InlineDataModel first = previousInlinesInChangeRange.First();
			InlineDataModel last = previousInlinesInChangeRange.Last();
			BaselineAlignment baselineAlignment = first.BaselineAlignment;

			int removeLength = textChangedArgumentsCalculator.CalculateRelativeRemovedLengthFor(textChange, first, globalOffset);
			// This is the index inside the first inline's text where the removal begins;
			// baseOffset still equals globalOffset at this point.
			int removeIndex = textChange.Offset + baseOffset - first.AbsoluteContentStartPosition;

			int firstIndex = previousInlines.IndexOf(first);
			int lastIndex = previousInlines.IndexOf(last);

			string textKeep = first.Text.Substring(0, removeIndex);
			int leftPosition = AbsoluteInlineEndPositionFor(first) - baseOffset + removeIndex;

			(TextChangeOperations operations, string resultText) = EnsureEmptyInlineRemoval(TextChangeOperations.Remove | TextChangeOperations.RightPart, textKeep);
			
			absoluteTextChanges.Add(new AbsoluteTextChange(firstIndex, operations, removeIndex, 0, removeLength, baselineAlignment)
			{
				Position = leftPosition,
				CurrentText = resultText,
				PreviousText = first.Text
			});
			baseOffset += CalculateActualOffsetFor(absoluteTextChanges.Last());

			// When earlier changes include an Undo, the offset drops by the last Add's AddedLength
			// minus the last Remove's RemovedLength, so 5 added and 2 removed lower it by 3. Last
			// throws InvalidOperationException if no matching Remove or Add record exists.
			if (absoluteChanges.Any(e => e.Operation.HasFlag(TextChangeOperations.Undo)))
			{
				AbsoluteTextChange lastAbsoluteChange = absoluteChanges.Last(e => e.Operation.HasFlag(TextChangeOperations.Remove));
				AbsoluteTextChange firstAbsoluteCHange = absoluteChanges.Last(e => e.Operation.HasFlag(TextChangeOperations.Add));
				baseOffset -= (firstAbsoluteCHange.AddedLength - lastAbsoluteChange.RemovedLength);
			}

			// Inner inlines follow the same per-inline rules and Position formula as CreateFor.
			foreach (InlineDataModel inline in previousInlinesInChangeRange.Skip(1).Take(previousInlinesInChangeRange.Count - 2).ToList())
			{
				AbsoluteTextChange absoluteTextChange = CreateFor(inline, previousInlines, textChange, globalOffset);

				if (absoluteTextChange == null)
				{
					continue;
				}

				absoluteTextChange.Position = AbsoluteInlineEndPositionFor(inline) - baseOffset + absoluteTextChange.RelativeOffset;

				absoluteTextChanges.Add(absoluteTextChange);
				baseOffset += CalculateActualOffsetFor(absoluteTextChange);
			}

			// The last inline is always dropped whole here; the merge record below brings back its
			// remaining text, unless an early return skips that record.
			absoluteTextChanges.Add(new AbsoluteTextChange(lastIndex, TextChangeOperations.Remove | TextChangeOperations.WholeInline, 0, 0, last.TextLength, baselineAlignment)
			{
				Position = AbsoluteInlineEndPositionFor(last) - baseOffset,
				PreviousText = last.Text,
				CurrentText = null,
			});

			// Both early returns omit the merge record, so the list then ends with the
			// whole-inline removal of the last inline.
			if (absoluteChanges.Any(e => e.Operation.HasFlag(TextChangeOperations.Undo)) && removeLength != 0)
			{
				return absoluteTextChanges;
			}

			// HasFlag with combined flags needs every flag to be set. This condition looks for a
			// right-part removal at the first index and a whole-inline add two inlines later.
			if (absoluteChanges.Any(e => e.Index == firstIndex && e.Operation.HasFlag(TextChangeOperations.Remove | TextChangeOperations.RightPart))
				&& absoluteChanges.Any(e => e.Index == firstIndex + 2 && e.Operation.HasFlag(TextChangeOperations.Add | TextChangeOperations.WholeInline)))
			{
				return absoluteTextChanges;
			}

			// The clipped length from the last inline serves as the index where its kept text
			// starts. For text "abcdef" with 2 characters removed, rightOffset is 2,
			// rightRemovedLength is 4, and "cdef" is appended to textKeep.
			int rightOffset = textChangedArgumentsCalculator.CalculateRelativeRemovedLengthFor(textChange, last, globalOffset);
			int rightRemovedLength = last.TextLength - rightOffset;
			string textKeepLast = textKeep + last.Text.Substring(rightOffset);

			(TextChangeOperations mergedOperation, string mergedText) = EnsureEmptyInlineRemoval(TextChangeOperations.Add | TextChangeOperations.RightPart | TextChangeOperations.Merge, textKeepLast);
			
			// Placed at the first inline and at leftPosition; its PreviousText is the trimmed
			// first text, not the original.
			absoluteTextChanges.Add(new AbsoluteTextChange(firstIndex, mergedOperation, removeIndex, rightRemovedLength, 0, baselineAlignment)
			{
				Position = leftPosition,
				CurrentText = mergedText,
				PreviousText = textKeep
			});

			return absoluteTextChanges;
		}

		private AbsoluteTextChange CreateFor(InlineDataModel inlineToRemove, IList<InlineDataModel> previousInlines, TextChangeParams textChange, int globalOffset)
		{
			// Absolute position of the change; IndexOf yields -1 for an inline that is not in
			// previousInlines.
			int absolutePosition = textChange.Offset + globalOffset;
			int index = previousInlines.IndexOf(inlineToRemove);

			// A one-character removal that falls exactly on the inline's start or end position
			// produces no record for this inline.
			if (textChange.RemovedLength == 1)
			{
				if (absolutePosition == inlineToRemove.AbsoluteStartPosition || absolutePosition == inlineToRemove.AbsoluteEndPosition)
				{
					return null;
				}
			}

			int removeLength = textChangedArgumentsCalculator.CalculateRelativeRemovedLengthFor(textChange, inlineToRemove, globalOffset);
			
			// An untouched inline is skipped unless End - Start - 1 is zero, as with start 10 and
			// end 11, which lets such an inline go on to classification even with removeLength 0.
			if (removeLength == 0 && inlineToRemove.AbsoluteEndPosition - inlineToRemove.AbsoluteStartPosition - 1 != 0)
			{
				return null;
			}

			// The calculator's three predicates exclude one another, so at most one of these
			// branches applies; a removal strictly inside the inline falls through to the
			// inner-segment case.
			if (textChangedArgumentsCalculator.IsLeftPartOnlyRemoved(textChange, inlineToRemove, globalOffset))
			{
				(TextChangeOperations operationLeftPart, string resultTextLeftPart) = EnsureEmptyInlineRemoval(TextChangeOperations.TransformLowerPosition | TextChangeOperations.Remove, inlineToRemove.Text.Substring(removeLength));
				
				return new AbsoluteTextChange(index, operationLeftPart, 0, 0, removeLength, inlineToRemove.BaselineAlignment) { PreviousText = inlineToRemove.Text, CurrentText = resultTextLeftPart };
			}

			if (textChangedArgumentsCalculator.IsRightPartOnlyRemoved(textChange, inlineToRemove, globalOffset))
			{
				// Offset inside the text where the kept prefix ends.
				int relativeRightPosition = absolutePosition - inlineToRemove.AbsoluteContentStartPosition;
				
				(TextChangeOperations operationRightPart, string resultTextRightPart) = EnsureEmptyInlineRemoval(TextChangeOperations.Remove | TextChangeOperations.RightPart, inlineToRemove.Text.Substring(0, relativeRightPosition));
				
				return new AbsoluteTextChange(index, operationRightPart, relativeRightPosition, 0, removeLength, inlineToRemove.BaselineAlignment)
				{
					PreviousText = inlineToRemove.Text, CurrentText = resultTextRightPart
				};
			}

			if (textChangedArgumentsCalculator.IsFullInlineRemoved(textChange, inlineToRemove, globalOffset))
			{
				return new AbsoluteTextChange(index, TextChangeOperations.WholeInline | TextChangeOperations.Remove, 0, 0, removeLength, inlineToRemove.BaselineAlignment)
				{
					CurrentText = null,
					PreviousText = inlineToRemove.Text
				};
			}

			int relativeStartPosition = absolutePosition - inlineToRemove.AbsoluteContentStartPosition;

			// Clamped so that a start before the content start removes from index 0.
			if (relativeStartPosition < 0)
			{
				relativeStartPosition = 0;
			}

			(TextChangeOperations operation, string resultText) = EnsureEmptyInlineRemoval(TextChangeOperations.Remove | TextChangeOperations.TransformHigherPosition, inlineToRemove.Text.Substring(0, relativeStartPosition) + inlineToRemove.Text.Substring(relativeStartPosition + removeLength));
			
			// For text "abcdef" with content start 11, a removal at 13 of length 2 has relative
			// start 2, so the result is "ab" + "ef" = "abef".
			return new AbsoluteTextChange(index, operation, relativeStartPosition, 0, removeLength, inlineToRemove.BaselineAlignment) { PreviousText = inlineToRemove.Text, CurrentText = resultText };
		}
	}
}
