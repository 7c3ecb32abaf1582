/*
 * Turns the focused text box's selection, or the word at the caret, into superscript, subscript or
 * plain baseline text, and reports the alignment state of the current selection. The two commands
 * are enabled only while the navigator has selected markers and the focused component is a text
 * box view model. Executing a command fixes the character range, splits or merges the affected
 * inline runs into a list of TextChangedArg edits, and publishes one undoable command through
 * RunUndoRedoCommandEvent. Selection and caret changes recompute the Superscript and Subscript
 * settings values and refresh both commands' enabled state.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralsalor.NavigatorPane.Service
{
    public class TextIndexGroupService :
        OperateOnTextBoxWithSelectionServiceBase
        , ITextIndexGroupService
    {
        /// <summary>
        /// Called once per application to obtain the command that receives the edit list and the
        /// caret positions before being published for undo/redo.
        /// </summary>
        readonly Func<ITextChangedCommand> createTextChangedCommand;
        private readonly StructDelegateCommand<Superscript> changeSuperscriptCommand;
        private readonly StructDelegateCommand<Subscript> changeSubscriptCommand;

        public StructDelegateCommand<Superscript> ChangeSuperscriptCommand => changeSuperscriptCommand;
        public StructDelegateCommand<Subscript> ChangeSubscriptCommand => changeSubscriptCommand;
        /// <summary>
        /// Null when the focused component is not an editable grid view model; CanEdit then fails
        /// and the execute handlers throw NotSupportedException.
        /// </summary>
        public IEditableGridComponentViewModel EditableGridComponentViewModel => FocusedComponentViewModel as IEditableGridComponentViewModel;

        public TextIndexGroupService(IEventAggregator eventAggregator, Func<ITextChangedCommand> createTextChangedCommand) : base(eventAggregator)
        {
            this.createTextChangedCommand = createTextChangedCommand;
            changeSuperscriptCommand = new StructDelegateCommand<Superscript>(OnChangeSuperscriptCommandExecute, CanChangeSuperscriptCommandExecute);
            changeSubscriptCommand = new StructDelegateCommand<Subscript>(OnChangeSubscriptCommandExecute, CanChangeSubscriptCommandExecute);
        }

        private bool SelectedComponentIsTextBoxOrAreas()
        {
            // Only checks that the navigator supports marker selection and has at least one
            // selected marker controller; a null list counts as no selection.
            return NavigatorViewModel is ISelectableMarkersList navigator && navigator.SelectedMarkerControllers?.Count > 0;
        }

        private bool CanEdit()
        {
            return EditableGridComponentViewModel is ITextBoxComponentViewModel;
        }

        private bool CanChangeSubscriptCommandExecute(Subscript? e)
        {
            return SelectedComponentIsTextBoxOrAreas() && CanEdit();
        }

        private void OnChangeSubscriptCommandExecute(Subscript? e)
        {
            if (!e.HasValue)
            {
                throw new ArgumentNullException(nameof(e));
            }
            if (EditableGridComponentViewModel == null)
            {
                throw new NotSupportedException();
            }

            // Any value other than On resets the range to Baseline, so switching subscript off
            // does not restore an earlier superscript.
            BaselineAlignment newAlignment = e == Subscript.On ? BaselineAlignment.Subscript : BaselineAlignment.Baseline;

            ApplyIndices(newAlignment);
        }

        /// <summary>
        /// Fixes the range before the run-level work: an explicit selection is used as is, while a
        /// bare caret is widened to the word around it.
        /// </summary>
        private void ApplyIndices(BaselineAlignment alignment)
        {
            // int.MaxValue in Selection marks "no selection", so the caret index becomes the start
            // and the length becomes 0.
            var start = EditableGridComponentViewModel.Selection.Start == int.MaxValue ? EditableGridComponentViewModel.CaretIndex : EditableGridComponentViewModel.Selection.Start;
            var length = EditableGridComponentViewModel.Selection.Length == int.MaxValue ? 0 : EditableGridComponentViewModel.Selection.Length;
            var firstInline = EditableGridComponentViewModel.Model.GetInlineContentFor(start);

            var inlineRuns = EditableGridComponentViewModel.Model.InlineContent;
            // A bare caret is expanded only when the text has runs; otherwise length 0 goes
            // through unchanged.
            if (length == 0 && inlineRuns.Count > 0)
            {
                var lastInline = inlineRuns.Last();
                var inlineStartOffset = start - firstInline.CaretOffset;

                // Skipped when the caret sits at the very end of the last run, where there is no
                // following text to widen over.
                if (inlineStartOffset < firstInline.TextValueLength || !ReferenceEquals(firstInline, lastInline))
                {
                    string beforeText = firstInline.TextValue.Substring(0, inlineStartOffset);
                    string afterText = firstInline.TextValue.Substring(inlineStartOffset);

                    // Counts the non-whitespace characters on each side of the caret, e.g. run
                    // "foo bar" at offset 0 with the caret at 5 gives beforeText "foo b" (1) and
                    // afterText "ar" (2), so start becomes 4 and length 3, selecting "bar".
                    var hangingSpaceBefore = beforeText.Reverse().TakeWhile(c => !char.IsWhiteSpace(c)).Count();
                    var hangingSpaceAfter = afterText.TakeWhile(c => !char.IsWhiteSpace(c)).Count();

                    // Caret between whitespace, e.g. "a  b" with the caret at 2: both counts are
                    // 0, so one character, or a whole Environment.NewLine, is taken from each
                    // side, selecting the two spaces.
                    if (hangingSpaceBefore == 0 && hangingSpaceAfter == 0)
                    {
                        if (beforeText.Length > 0)
                        {
                            hangingSpaceBefore = beforeText.EndsWith(Environment.NewLine) ? Environment.NewLine.Length : 1;
                        }
                        if (afterText.Length > 0)
                        {
                            hangingSpaceAfter = afterText.StartsWith(Environment.NewLine) ? Environment.NewLine.Length : 1;
                        }
                    }

                    start -= hangingSpaceBefore;
                    length = hangingSpaceBefore + hangingSpaceAfter;
                }
            }

            ApplyIndices(start, firstInline, length, alignment);
        }

        private bool CanChangeSuperscriptCommandExecute(Superscript? e)
        {
            return SelectedComponentIsTextBoxOrAreas() && CanEdit();
        }

        private void OnChangeSuperscriptCommandExecute(Superscript? e)
        {
            if (!e.HasValue)
            {
                throw new ArgumentNullException(nameof(e));
            }
            if (EditableGridComponentViewModel == null)
            {
                throw new NotSupportedException();
            }
            BaselineAlignment newAlignment = e == Superscript.On ? BaselineAlignment.Superscript : BaselineAlignment.Baseline;

            ApplyIndices(newAlignment);
        }

        /// <summary>
        /// Walks from firstInline across NextInline runs until length characters are consumed,
        /// collecting the selected text in allInlines. It emits edits that trim each touched run,
        /// then one edit that places the collected text either in a new run or merged into a
        /// neighbouring run that already has the target alignment. ContentStartOffset is subtracted
        /// or added at each run boundary when converting between text offsets and positions.
        /// </summary>
        private void ApplyIndices(int start, ITextBoxRunViewModel firstInline, int length, BaselineAlignment alignment)
        {
            int oldLength = length;
            int oldCaretIndex = start + oldLength;
            int newCaretIndex = 0;

            int runStart = start - firstInline.CaretOffset;
            string firstText = firstInline.TextValue ?? string.Empty;

            var previousInline = firstInline.PreviousInline;
            // When the range begins exactly at a run start and the previous run already has the
            // target alignment, the selected text is appended to that previous run instead of
            // becoming a new run.
            var skipFirst = previousInline != null && previousInline.BaselineAlignment == alignment && runStart == 0;
            // Characters taken from the first run, capped at what remains of it after runStart.
            var trimCount = Math.Min(oldLength, firstText.Length - runStart);
            // A zero or negative value means the range ends inside the first run, so no following
            // runs are visited.
            var lengthLeft = oldLength - trimCount - EditableGridComponentViewModel.ContentStartOffset;
            StringBuilder allInlines = new StringBuilder(firstText.Substring(runStart, trimCount));
            // Text before the range stays in the first run; the text after it (lastLeftover) is
            // re-added later as a separate run with the first run's alignment.
            string trimFirstLeftover = runStart == 0 ? (string)null : firstText.Substring(0, runStart);
            string lastLeftover = null;
            if (lengthLeft <= 0)
            {
                lastLeftover = firstText.Substring(runStart + trimCount);
            }
            var totalCountInFirst = trimCount + (lastLeftover?.Length ?? 0);
            List<TextChangedArg> textChangedArgsFirst = new List<TextChangedArg>();
            List<TextChangedArg> textChangedArgsFollowing = new List<TextChangedArg>();
            // Emits the trim of the first run only when it actually loses characters, or when it
            // is empty and nothing is taken from it.
            if ((totalCountInFirst > 0 && firstInline.TextValueLength > 0) || (totalCountInFirst == 0 && firstInline.TextValueLength == 0))
            {
                // With skipFirst this trim is queued with the following edits so the later offset
                // shift also moves it past the text appended to the previous run.
                if (skipFirst)
                {
                    textChangedArgsFollowing.Add(new TextChangedArg(0, start, totalCountInFirst, firstText, trimFirstLeftover, firstInline.BaselineAlignment));
                }
                else
                {
                    textChangedArgsFirst.Add(new TextChangedArg(0, start, totalCountInFirst, firstText, trimFirstLeftover, firstInline.BaselineAlignment));
                }
            }

            // Position where the moved text will start: a mid-run start lands after a run
            // boundary, so ContentStartOffset is added.
            var actualStart = runStart == 0 ? start : start + EditableGridComponentViewModel.ContentStartOffset;
            runStart = 0;
            bool lastInlineHasSameIndexAsIncomming = false;

            // Each pass consumes the next run: its selected prefix is appended to allInlines and
            // an edit trims that prefix from the run.
            while (lengthLeft > 0)
            {
                firstInline = firstInline.NextInline;

                var trimText = firstInline.TextValue;
                trimCount = Math.Min(lengthLeft, trimText.Length - runStart);
                // Non-null only when the range ends inside this run; a fully consumed run yields
                // null new text.
                string lastText = trimCount == trimText.Length ? null : trimText.Remove(runStart, trimCount);
                if (lastText != null)
                {
                    lastInlineHasSameIndexAsIncomming = firstInline.BaselineAlignment == alignment;
                }

                string leftoverText = trimText.Substring(0, trimCount);
                allInlines.Append(leftoverText);

                // The last run already has the target alignment, so the collected text plus its
                // remainder becomes that run's new text and no separate run is created.
                if (lastInlineHasSameIndexAsIncomming)
                {
                    allInlines.Append(lastText);
                    string txt = allInlines.ToString();
                    textChangedArgsFollowing.Add(new TextChangedArg(txt.Length - trimText.Length, actualStart, 0, trimText, txt, firstInline.BaselineAlignment));
                    newCaretIndex = actualStart + txt.Length - lastText.Length;
                }
                else
                {
                    textChangedArgsFollowing.Add(new TextChangedArg(0, actualStart, trimCount, trimText, lastText, firstInline.BaselineAlignment));
                }

                // Each run boundary also consumes ContentStartOffset positions.
                lengthLeft -= trimCount + EditableGridComponentViewModel.ContentStartOffset;
            }

            var newText = allInlines.ToString();

            // Decides where newText lands when it was not merged into the last consumed run.
            if (!lastInlineHasSameIndexAsIncomming)
            {
                //if selected text is last there is nothing after and we should not invoke
                var nextInline = firstInline.NextInline;
                if (nextInline != null && nextInline.BaselineAlignment == alignment && string.IsNullOrEmpty(lastLeftover))
                {
                    //handle hanging remainder
                    string leftoverText = nextInline.TextValue;
                    //we are concatenating the remainder string at the end
                    if (skipFirst)
                    {
                        // The previous run grows by newText plus the next run's text, and the next
                        // run is emptied; every following edit is shifted by that growth.
                        var actualPrevStart = actualStart - EditableGridComponentViewModel.ContentStartOffset;
                        var trimCounter = newText.Length + leftoverText.Length;
                        //we have to override all previous changes with new text
                        textChangedArgsFirst.Add(new TextChangedArg(trimCounter, actualPrevStart, 0, previousInline.TextValue, previousInline.TextValue + newText + leftoverText, alignment));
                        //apply offset to all intems following
                        textChangedArgsFollowing.Add(new TextChangedArg(0, actualStart, leftoverText.Length, leftoverText, null, alignment)); //remove all leftovers
                        textChangedArgsFollowing.ForEach(arg => arg.Offset += trimCounter);
                        newCaretIndex = actualPrevStart + newText.Length;
                    }
                    else
                    {
                        //insert new text and remainder to next inline
                        textChangedArgsFollowing.Add(new TextChangedArg(newText.Length, actualStart, 0, leftoverText, newText + leftoverText, alignment));
                        newCaretIndex = actualStart + newText.Length;
                    }
                }
                else
                {
                    if (skipFirst)
                    {
                        var actualPrevStart = actualStart - EditableGridComponentViewModel.ContentStartOffset;
                        textChangedArgsFirst.Add(new TextChangedArg(newText.Length, actualPrevStart, 0, previousInline.TextValue, previousInline.TextValue + newText, alignment));
                        textChangedArgsFollowing.ForEach(arg => arg.Offset += newText.Length);
                        newCaretIndex = actualPrevStart + newText.Length;
                    }
                    else
                    {
                        // Inserts newText as a new run, with no old text, at actualStart;
                        // following edits shift by its length plus one boundary.
                        textChangedArgsFirst.Add(new TextChangedArg(newText.Length, actualStart, 0, null, newText, alignment));
                        textChangedArgsFollowing.ForEach(arg => arg.Offset += newText.Length + EditableGridComponentViewModel.ContentStartOffset);
                        newCaretIndex = actualStart + newText.Length;
                    }
                }
            }

            // First-list edits come before the shifted following edits, and the leftover run is
            // appended last.
            textChangedArgsFirst.AddRange(textChangedArgsFollowing);

            // Range ended inside the first run, so its remaining tail is re-inserted after the new
            // text with the first run's alignment. Example with ContentStartOffset 0: selecting
            // "world" in "hello world" trims the run to "hello ", inserts "world" at 6 and the
            // caret moves to 11.
            if (!string.IsNullOrEmpty(lastLeftover))
            {
                //we have leftovers in the last string
                var additionalStart = skipFirst ? 0 : EditableGridComponentViewModel.ContentStartOffset;
                var trimCounter = actualStart + newText.Length + additionalStart;
                textChangedArgsFirst.Add(new TextChangedArg(lastLeftover.Length, trimCounter, 0, null, lastLeftover, firstInline.BaselineAlignment));
            }

            ApplyIndices(textChangedArgsFirst, oldCaretIndex, newCaretIndex);
        }

        private void ApplyIndices(ICollection<TextChangedArg> args, int oldCaretIndex, int newCaretIndex)
        {
            var commandToExecute = createTextChangedCommand();
            commandToExecute.Initialize(args, EditableGridComponentViewModel, EditableGridComponentViewModel.MarkerViewModel.SelectableMarkersList, oldCaretIndex, newCaretIndex);
            // Runs the edits through the undo/redo pipeline rather than changing the model
            // directly.
            EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(commandToExecute);
        }

        public override void SelectionChanged()
        {
            UpdateIndices();
        }

        private IList<BaselineAlignment> GetSelectionBaselineAlignments()
        {
            // Without an editable focused component, the state reflects every run of every
            // component in all selected markers.
            if (EditableGridComponentViewModel == null)
            {
                return NavigatorViewModel.SelectedMarkerControllers
                    .SelectMany(c => c.ViewModel.GetComponentsModel())
                    .SelectMany(c => c.InlineContent)
                    .Select(c => c.BaselineAlignment).ToList();

            }

            var caretIndex = EditableGridComponentViewModel.CaretIndex;
            var selection = EditableGridComponentViewModel.Selection;

            var start = selection.Start == int.MaxValue ? caretIndex : selection.Start;
            var length = selection.Length == int.MaxValue ? 0 : selection.Length;

            // Same int.MaxValue convention as ApplyIndices, but alignments come from all runs
            // overlapping the range.
            return EditableGridComponentViewModel.Model.GetInlineContentFor(start, length).Select(c => c.BaselineAlignment).ToList();
        }

        private void UpdateIndices()
        {
            var alignments = GetSelectionBaselineAlignments();

            if (alignments.Count > 0)
            {
                var firstElement = alignments.First();
                // A single shared alignment sets both toggles; mixed alignments, or no runs,
                // publish null for both, meaning not applicable.
                if (alignments.All(f => f == firstElement))
                {
                    SetIndices(firstElement);
                    RaiseCommandsCanExecuteChanged();
                    return;
                }
            }

            PublishNewSettingsValue<Subscript?>(default); //N/A
            PublishNewSettingsValue<Superscript?>(default); //N/A
            RaiseCommandsCanExecuteChanged();
        }

        private void SetIndices(BaselineAlignment alignment)
        {
            PublishNewSettingsValue<Superscript?>(alignment == BaselineAlignment.Superscript ? Superscript.On : Superscript.Off);
            PublishNewSettingsValue<Subscript?>(alignment == BaselineAlignment.Subscript ? Subscript.On : Subscript.Off);
        }

        public override void CursorPositionChanged()
        {
            UpdateIndices();
        }

        protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
        {
            // Commands are refreshed only when the selection state differs from the one reported
            // for the previous navigator model.
            if (isPreviousSelected == SelectedComponentIsTextBoxOrAreas())
            {
                return; //avoid unnecessary updating....
            }

            RaiseCommandsCanExecuteChanged();
        }

        private void RaiseCommandsCanExecuteChanged()
        {
            ChangeSubscriptCommand.RaiseCanExecuteChanged();
            ChangeSuperscriptCommand.RaiseCanExecuteChanged();
        }
    }
}
