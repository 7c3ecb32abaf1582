/*
 * Turns the added part of a text edit into AbsoluteTextChange records, one per affected inline
 * run, each carrying an operation flag set, offsets, lengths, alignment and before/after text.
 * CreateFor handles ordinary additions by classifying each run in the change range through the
 * injected calculator. The two predicates pick out additions that land as a three-run block whose
 * outer runs share a baseline alignment; CreateForMerged and CreateForInserted express that block
 * as one shrunk left run plus two created runs. CreateForMerged reads the absolute changes already
 * built for the same edit, so it must run after the removal side has produced them.
 */
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Collections.Generic;
using System.Linq;
using AbsoluteTextChangeList = System.Collections.Generic.IList<Ralsalor.Core.CommandParameters.AbsoluteTextChange>;
using Operation = Ralsalor.Core.CommandParameters.TextChangeOperations;

namespace Ralsalor.Business.Service.TextManipulation
{
    public class TextAddService : AddRemoveTextServiceBase, ITextAddService
    {
        /// <summary>
        /// Supplies the per-run added length and the left, right and full-run tests that
        /// GetAbsoluteChangeFor branches on.
        /// </summary>
        private readonly ITextChangedArgumentsCalculator _textChangedArgumentsCalculator;

        public TextAddService(ITextChangedArgumentsCalculator textChangedArgumentsCalculator)
        {
            _textChangedArgumentsCalculator = textChangedArgumentsCalculator;
        }

        /// <summary>
        /// True only after a merge was recorded for this edit and the added content spans exactly
        /// three runs whose outer runs share a baseline alignment that the middle run does not
        /// have.
        /// </summary>
        public bool NeedToUnmergeRemovedInlines(bool hasBeenMerged, IList<ITextBoxRunViewModel> currentInlines, int globalOffset)
        {
            if (hasBeenMerged == false)
            {
                return false;
            }

            if(currentInlines.Count != 3)
            {
                return false;
            }

            return currentInlines[0].BaselineAlignment == currentInlines[2].BaselineAlignment
                && currentInlines[0].BaselineAlignment != currentInlines[1].BaselineAlignment;
        }

        /// <summary>
        /// Requires exactly three runs with equal outer alignment and an added span that starts at
        /// the left run's AbsoluteEndPosition and ends where the right run begins. Example: a left
        /// run ending at 10 with AddedLength 5 matches only a right run starting at 14 (10 + 5 -
        /// 1). The middle run's alignment is not checked here.
        /// </summary>
        public bool WasInsertedIntoBlockWithDifferentBaselineAlignment(TextChangeParams change
            , IList<ITextBoxRunViewModel> currentInlines)
        {
            if (currentInlines.Count != 3)
            {
                return false;
            }

            var leftInline = currentInlines.First();
            var rightInline = currentInlines.Last();

            if (leftInline.BaselineAlignment != rightInline.BaselineAlignment)
            {
                return false;
            }

            if (change.Offset != leftInline.AbsoluteEndPosition)
            {
                return false;
            }

            if (change.Offset + change.AddedLength - 1 != rightInline.AbsoluteStartPosition)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds one change per run in the change range that GetAbsoluteChangeFor does not skip,
        /// and turns its run-relative offset into an absolute Position: a run starting at 8 with
        /// RelativeOffset 3 gives Position 10.
        /// </summary>
        public AbsoluteTextChangeList CreateFor(TextChangeParams textChange, IList<ITextBoxRunViewModel> currentInlines
            , IList<ITextBoxRunViewModel> currentInlinesInChangeRange, int globalOffset)
        {
            var result = new List<AbsoluteTextChange>();
            foreach (var inline in currentInlinesInChangeRange)
            {
                var absoluteChange = GetAbsoluteChangeFor(inline, currentInlines, textChange);
                if (absoluteChange != null)
                {
                    absoluteChange.Position = GetStartPositionFor(inline) + absoluteChange.RelativeOffset;
                    result.Add(absoluteChange);
                    globalOffset += GetAbsoluteAddedLengthFor(absoluteChange);
                }
            }

            return result;
        }

        /// <summary>
        /// A change that creates a run counts two positions beyond its text, so AddedLength 3 gives
        /// 5; a plain insertion counts only its text.
        /// </summary>
        private static int GetAbsoluteAddedLengthFor(AbsoluteTextChange change)
        {
            return change.Operation.HasFlag(Operation.Created)
                ? change.AddedLength + 2
                : change.AddedLength;
        }

        /// <summary>
        /// Same rule applied to removed length; CreateForInserted uses it on the last earlier
        /// change.
        /// </summary>
        private static int GetAbsoluteRemovedLengthFor(AbsoluteTextChange change)
        {
            return change.Operation.HasFlag(Operation.Created)
                ? change.RemovedLength + 2
                : change.RemovedLength;
        }

        /// <summary>
        /// Shifts a run's AbsoluteStartPosition back by one. Positions built in this class start
        /// either from this value or from an earlier change's Position.
        /// </summary>
        private static int GetStartPositionFor(IAbsolutePositionModel inline)
        {
            return inline.AbsoluteStartPosition - 1;
        }

        /// <summary>
        /// Undoes a merge recorded by the removal side. absoluteChanges must be non-empty, since
        /// Last throws otherwise, and its last entry must index the left run in currentInlines. The
        /// left run keeps only its own text, and the middle and right runs are recreated after it.
        /// </summary>
        public AbsoluteTextChangeList CreateForMerged(TextChangeParams change, IList<ITextBoxRunViewModel> currentInlines
            , IList<ITextBoxRunViewModel> currentInlinesInChangeRange, List<AbsoluteTextChange> absoluteChanges, int globalOffset)
        {
            var result = new List<AbsoluteTextChange>();
            var lastChange = absoluteChanges.Last();
            var leftInline = currentInlines[lastChange.Index];
            var middleInline = currentInlinesInChangeRange[1];
            var rightInline = currentInlinesInChangeRange.Last();

            // Characters the merged left run held beyond its current text; merged text of 12 chars
            // and a 5-char left run give 7 to remove.
            var currentLength = lastChange.CurrentText.Length - leftInline.TextValueLength;
            // The removal point is counted back from the end of the merged change's added span.
            var relativePosition = lastChange.Position + lastChange.AddedLength - currentLength;

            result.Add(new AbsoluteTextChange(lastChange.Index
                , Operation.Removed | Operation.RightChanged | Operation.Merged
                , lastChange.RelativeOffset, 0, currentLength
                , lastChange.Alignment)
            {
                Position = relativePosition
                , CurrentText = leftInline.TextValue
                , PreviousText = lastChange.CurrentText
            });
            
            // The middle run starts one position after the removal point.
            result.Add(new AbsoluteTextChange(lastChange.Index + 1
                , Operation.Inserted | Operation.Created
                , 0, middleInline.TextValueLength, 0
                , middleInline.BaselineAlignment)
            {
                Position = relativePosition + 1
                , CurrentText = middleInline.TextValue
                , PreviousText = null
            });
            
            // The right run follows the middle text, the two positions a created run adds, and one
            // more; with relativePosition 3 and a 4-char middle run it lands at 10.
            result.Add(new AbsoluteTextChange(lastChange.Index + 2
                , Operation.Inserted | Operation.Created
                , 0, rightInline.TextValueLength, 0
                , rightInline.BaselineAlignment)
            {
                Position = relativePosition + middleInline.TextValueLength + 2 + 1
                , CurrentText = rightInline.TextValue
                , PreviousText = null
            });

            return result;
        }

        /// <summary>
        /// Expresses an addition that split a run into three: the left run gives up its tail, and
        /// the middle and right runs are created, all flagged InsertedIntoBlock.
        /// currentInlinesInChangeRange must hold the three runs in order.
        /// </summary>
        public AbsoluteTextChangeList CreateForInserted(TextChangeParams change, IList<ITextBoxRunViewModel> currentInlines
            , IList<ITextBoxRunViewModel> currentInlinesInChangeRange, List<AbsoluteTextChange> absoluteChanges, int globalOffset
            , IList<InlineDataModel> previousData)
        {
            var result = new List<AbsoluteTextChange>();
            var leftInline = currentInlinesInChangeRange.First();
            var middleInline = currentInlinesInChangeRange[1];
            var rightInline = currentInlinesInChangeRange.Last();
            var leftIndex = currentInlines.IndexOf(leftInline);
            // ?? binds looser than +, so PrevValue wins when present; otherwise the left and right
            // texts joined stand for the text before the split.
            var currentText = leftInline.PrevValue ?? leftInline.TextValue + rightInline.TextValue;
            // Length of the tail the left run lost.
            var currentLength = currentText.Length - leftInline.TextValue.Length;
            // Compensates for earlier changes with the removed length of the last one, including
            // its two created positions. With more than one earlier change it equals globalOffset,
            // which cancels the subtraction below.
            var globalAddedLength = absoluteChanges.Count > 0 ? GetAbsoluteRemovedLengthFor(absoluteChanges.Last()) : 0;
            if (absoluteChanges.Count > 1)
            {
                globalAddedLength = globalOffset;
            }

            // The split point is the end of the left run's text: a run starting at 1 with 5 chars
            // and no earlier changes gives max(0, 0) + 5 = 5. Max keeps the run start from going
            // negative.
            var position = System.Math.Max(0, GetStartPositionFor(leftInline) - globalOffset + globalAddedLength)
                + leftInline.TextValueLength;

            result.Add(new AbsoluteTextChange(leftIndex
                , Operation.Removed | Operation.RightChanged | Operation.InsertedIntoBlock
                , leftInline.TextValueLength, 0, currentLength
                , leftInline.BaselineAlignment)
            {
                Position = position
                , CurrentText = leftInline.TextValue
                , PreviousText = currentText
            });
            
            result.Add(new AbsoluteTextChange(leftIndex + 1
                , Operation.Inserted | Operation.Created | Operation.InsertedIntoBlock
                , 0, middleInline.TextValueLength, 0
                , middleInline.BaselineAlignment)
            {
                Position = position + 1
                , PreviousText = null
                , CurrentText = middleInline.TextValue
            });
            
            // Right run placement mirrors CreateForMerged: middle length, plus two created
            // positions, plus one.
            result.Add(new AbsoluteTextChange(leftIndex + 2
                , Operation.Inserted | Operation.Created | Operation.InsertedIntoBlock
                , 0, rightInline.TextValueLength, 0
                , rightInline.BaselineAlignment)
            {
                Position = position + middleInline.TextValueLength + 2 + 1
                , PreviousText = null
                , CurrentText = rightInline.TextValue
            });

            return result;
        }

        /// <summary>
        /// Classifies how the added text falls in one run and returns null when the run gains
        /// nothing. The tests run in order, so a run matching the left-side test never reaches the
        /// right-side, full or split branches. The operation and previous text from
        /// EnsureNewInlineCreation are used as returned.
        /// </summary>
        private AbsoluteTextChange GetAbsoluteChangeFor(ITextBoxRunViewModel inline
            , IList<ITextBoxRunViewModel> inlines, TextChangeParams change)
        {
            var offset = change.Offset;
            var relativeChangeStartOffset = 0;
            var inlineIndex = inlines.IndexOf(inline);
            var relativeAddedLength = _textChangedArgumentsCalculator.CalculateRelativeAddedLengthFor(change, inline);
            if(relativeAddedLength == 0)
            {
                return null;
            }

            // A single character typed exactly at the run's start or end position yields no change
            // for this run.
            if (change.AddedLength == 1)
            {
                if(offset == inline.AbsoluteStartPosition || offset == inline.AbsoluteEndPosition)
                {
                    return null;
                }
            }

            // The added text is a prefix, so the previous text is what follows the first
            // relativeAddedLength characters.
            if (_textChangedArgumentsCalculator.IsFromLeftInlineAdded(change, inline))
            {
                var (operation, previousText) = EnsureNewInlineCreation(
                    Operation.Inserted | Operation.LeftChanged
                    , inline, inline.TextValue.Substring(relativeAddedLength));
                return new AbsoluteTextChange(inlineIndex, operation, 0, relativeAddedLength, 0, inline.BaselineAlignment)
                {
                    PreviousText = previousText
                    , CurrentText = inline.TextValue
                };
            }
            if (_textChangedArgumentsCalculator.IsFromRightInlineAdded(change, inline))
            {
                // The added text reaches the run's end, so everything before the change offset is
                // the previous text.
                relativeChangeStartOffset = change.Offset - inline.AbsoluteContentStartPosition;
                var (operation, previousText) = EnsureNewInlineCreation(
                    Operation.Inserted | Operation.RightChanged
                    , inline, inline.TextValue.Substring(0, relativeChangeStartOffset));
                return new AbsoluteTextChange(inlineIndex, operation , relativeChangeStartOffset, relativeAddedLength, 0, inline.BaselineAlignment)
                {
                    PreviousText = previousText
                    , CurrentText = inline.TextValue
                };
            }
            // The whole run is new, so it has no previous text.
            if (_textChangedArgumentsCalculator.IsFullInlineAdded(change, inline))
            {
                return new AbsoluteTextChange(inlineIndex, Operation.Inserted | Operation.Created, 0, relativeAddedLength, 0, inline.BaselineAlignment)
                {
                    PreviousText = null
                    , CurrentText = inline.TextValue
                };
            }

            // Otherwise the text was added inside the run.
            relativeChangeStartOffset = change.Offset - inline.AbsoluteContentStartPosition;
            // A change starting before the content start is clipped: offset 18, content start 20
            // and length 5 become start 0 and length 3.
            if (relativeChangeStartOffset < 0)
            {
                relativeAddedLength += relativeChangeStartOffset;
                relativeChangeStartOffset = 0;
            }
            // The previous text is the run with the added slice cut out: "abXYcd" with start 2 and
            // length 2 gives "abcd".
            var (_operation, _previousText) = EnsureNewInlineCreation(
                Operation.Inserted | Operation.SplitInline, inline
                , inline.TextValue.Substring(0, relativeChangeStartOffset)
                + inline.TextValue.Substring(relativeChangeStartOffset + relativeAddedLength));
            return new AbsoluteTextChange(inlineIndex, _operation, relativeChangeStartOffset, relativeAddedLength, 0, inline.BaselineAlignment)
            {
                PreviousText = _previousText
                , CurrentText = inline.TextValue
            };
        }
    }
}
