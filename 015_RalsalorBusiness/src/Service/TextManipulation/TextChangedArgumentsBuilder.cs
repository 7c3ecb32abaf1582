/*
 * Converts a batch of text edits into per-run AbsoluteTextChange records and, through BuildFor,
 * into TextChangedArg values. For each edit, the removed part is resolved against the previous run
 * snapshot and handed to the remove service. The added part is then resolved against the model's
 * current runs and handed to the add service; its two predicates choose the merged,
 * inserted-into-block or plain path. The loop shares a running globalOffset, a hasBeenMerged flag
 * carried from an edit's removal to its addition, and the growing change list that the merged and
 * inserted paths read. Afterwards no-op entries are dropped, single-run batches have their text
 * chain replayed, and an emptied sole run is special-cased.
 */
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.NavigatorPane.Service.TextManipulation;
using AbsoluteTextChangeList = System.Collections.Generic.IList<Ralsalor.Core.CommandParameters.AbsoluteTextChange>;
using AbsoluteTextChanges = System.Collections.Generic.ICollection<Ralsalor.Core.CommandParameters.AbsoluteTextChange>;
using Operation = Ralsalor.Core.CommandParameters.TextChangeOperations;

namespace Ralsalor.Business.Service.TextManipulation
{
    public class TextChangedArgumentsBuilder : ITextChangedArgumentsBuilder
    {
        private readonly IAbsolutePositionTextModelSelector _absolutePositionTextModelSelector;
        private readonly ITextRemoveService _textRemoveService;
        private readonly ITextAddService _textAddService;

        public TextChangedArgumentsBuilder(ITextRemoveService textRemoveService
            , ITextAddService textAddService
            , IAbsolutePositionTextModelSelector absolutePositionTextModelSelector)
        {
            _textRemoveService = textRemoveService;
            _textAddService = textAddService;
            _absolutePositionTextModelSelector = absolutePositionTextModelSelector;
        }

        /// <summary>
        /// Changes must come in document order, because each removal position is shifted by the net
        /// length difference of all edits before it.
        /// </summary>
        public IList<AbsoluteTextChange> BuildAbsoluteFor(ITextViewModel model, IList<TextChangeParams> changes
            , IList<InlineDataModel> previousInlines)
        {
            var absoluteTextChanges = new List<AbsoluteTextChange>();
            int globalOffset = 0;
            bool hasBeenMerged = false;

            foreach (var change in changes)
            {
                if (change.RemovedLength > 0)
                {
                    // Removals are looked up in previous-run coordinates: an earlier edit that
                    // removed 3 and added 1 leaves globalOffset 2, so a removal at offset 10 reads
                    // from 12.
                    var removedInlinesPosition = change.Offset + globalOffset;
                    var currentInlines = _absolutePositionTextModelSelector.GetPreviousData(previousInlines
                        , removedInlinesPosition, change.RemovedLength);

                    bool needToMerge = _textRemoveService.NeedToMergeRemovedInlines(change, currentInlines, globalOffset);
                    // OR-ed so that a merge stays visible to this edit's addition step; it is
                    // cleared once an addition is processed.
                    hasBeenMerged |= needToMerge;
                    IList<AbsoluteTextChange> textChanges = needToMerge
                        ? _textRemoveService.CreateForMerged(change, previousInlines, currentInlines, absoluteTextChanges, globalOffset)
                        : _textRemoveService.CreateFor(change, previousInlines, currentInlines, globalOffset);

                    absoluteTextChanges.AddRange(textChanges);
                }

                if (change.AddedLength > 0)
                {
                    // Additions are looked up in the model's current runs at the unshifted offset.
                    var currentInlines = _absolutePositionTextModelSelector.GetInlineContentFor(model.InlineContent
                        , change.Offset, change.AddedLength);
                    bool needToUnmerge = _textAddService.NeedToUnmergeRemovedInlines(hasBeenMerged
                        , currentInlines, globalOffset);
                    bool wasInsertedIntoBlockWithDifferentBaselineAlignment =
                        _textAddService.WasInsertedIntoBlockWithDifferentBaselineAlignment(change, currentInlines);

                    IList<AbsoluteTextChange> textChanges = null;
                    // Unmerging takes precedence over the inserted-into-block case when both
                    // predicates hold.
                    if (needToUnmerge)
                    {
                        textChanges = _textAddService.CreateForMerged(change, model.InlineContent, currentInlines
                            , absoluteTextChanges, globalOffset);
                    }
                    else if (wasInsertedIntoBlockWithDifferentBaselineAlignment)
                    {
                        textChanges = _textAddService.CreateForInserted(change, model.InlineContent, currentInlines
                            , absoluteTextChanges, globalOffset, previousInlines);
                    }
                    else
                    {
                        textChanges = _textAddService.CreateFor(change, model.InlineContent, currentInlines, globalOffset);
                    }

                    absoluteTextChanges.AddRange(textChanges);
                    // Reset so that a merge from this edit cannot trigger an unmerge in a later
                    // one.
                    hasBeenMerged = false;
                }

                // Accumulates removed minus added length for the next edit's removal lookup.
                globalOffset += change.RemovedLength - change.AddedLength;
            }

            // Drops entries that neither add nor remove and do not create a run.
            absoluteTextChanges.RemoveAll(e => e.AddedLength <= 0 && e.RemovedLength <= 0
                && !e.Operation.HasFlag(Operation.Created));
            // When every remaining change targets the same run, the texts are replayed in order
            // from that run's previous text, or from null when the index lies beyond the snapshot.
            // An empty list yields a count of zero and is skipped.
            if (absoluteTextChanges
                .Select(e => e.Index)
                .Distinct().Count() == 1)
            {
                var inlineIndex = absoluteTextChanges[0].Index;
                var previousText = inlineIndex < previousInlines.Count
                    ? previousInlines[inlineIndex].Text
                    : null;
                var lastChangeOperation = Operation.NoChange;
                var previousAddedText = 0;
                foreach (var change in absoluteTextChanges)
                {
                    // After a Removed|Created entry, the replay restarts from the next entry's own
                    // PreviousText.
                    if (lastChangeOperation == (Operation.Removed | Operation.Created))
                    {
                        previousText = change.PreviousText;
                    }

                    lastChangeOperation = change.Operation;
                    if (change.Operation == (Operation.Removed | Operation.Created))
                    {
                        // The deleted or created run's text is set to empty only when both
                        // snapshots hold a single run.
                        if (previousInlines.Count == 1 && model.InlineContent.Count == 1)
                        {
                            change.CurrentText = string.Empty;
                        }
                    }
                    else if (change.Operation == (Operation.Inserted | Operation.Created))
                    {
                        if (previousInlines.Count == 1 && model.InlineContent.Count == 1)
                        {
                            change.PreviousText = string.Empty;
                        }
                    }
                    else if (change.Operation.HasFlag(Operation.Inserted))
                    {
                        // The inserted slice is taken from the current run text and applied to the
                        // running text; previousAddedText records how far later removals must
                        // shift.
                        change.PreviousText = previousText;
                        var newText = model.InlineContent[inlineIndex].TextValue
                            .Substring(change.RelativeOffset, change.AddedLength);
                        previousText = previousText?.Insert(change.RelativeOffset, newText);
                        change.CurrentText = previousText ?? newText;
                        previousAddedText += change.AddedLength;
                    }
                    else
                    {
                        change.PreviousText = previousText;
                        // Removal offsets are shifted by earlier insertions: after "XY" is
                        // inserted at 1 into "hello", a removal at RelativeOffset 3 of length 1
                        // cuts index 5 and gives "hXYelo".
                        previousText = previousText?.Remove(change.RelativeOffset + previousAddedText
                            , change.RemovedLength);
                        change.CurrentText = previousText;
                    }
                }
            }

            HandleCleanInline(absoluteTextChanges, model);

            return absoluteTextChanges;
        }

        /// <summary>
        /// When every change deletes a run and the model is left with one empty run, the last
        /// change is recast as a split that leaves empty text.
        /// </summary>
        private static void HandleCleanInline(IList<AbsoluteTextChange> absoluteTextChanges
            , ITextViewModel model)
        {
            if (absoluteTextChanges.Any() == false)
            {
                return;
            }

            if (absoluteTextChanges.All(e => e.Operation == (Operation.Removed | Operation.Created))
                && model.InlineContent.Count == 1
                && model.InlineContent[0].TextValueLength == 0)
            {
                absoluteTextChanges.Last().CurrentText = string.Empty;
                absoluteTextChanges.Last().Operation = Operation.Removed | Operation.SplitInline;
            }
        }

        /// <summary>
        /// Projects each change onto the legacy argument type field by field; Index and Operation
        /// are not carried over.
        /// </summary>
        private static IList<TextChangedArg> ToLegacy(IList<AbsoluteTextChange> absoluteTextChanges)
        {
            return absoluteTextChanges
                .Select(e => new TextChangedArg(e.AddedLength, e.Position
                    , e.RemovedLength, e.PreviousText, e.CurrentText, e.Alignment))
                .ToList();
        }

        /// <summary>
        /// Copies both collections into lists first, because BuildAbsoluteFor takes and indexes
        /// lists.
        /// </summary>
        public IList<TextChangedArg> BuildFor(ITextViewModel model, ICollection<TextChangeParams> changes
            , ICollection<InlineDataModel> previousInlines)
        {
            return ToLegacy(BuildAbsoluteFor(model, changes.ToList(), previousInlines.ToList()));
        }
    }
}
