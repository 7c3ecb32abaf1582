/*
 * Implements paste, copy and cut for a grid component whose text is split into consecutive inline
 * runs with absolute caret offsets. Copy and cut find the runs that overlap the selection, work
 * out the slice taken from each run and join the slices onto the clipboard. Paste, which cut also
 * uses with an empty string, builds one TextChangedArg per affected run. In the first run the
 * selected part is replaced by the new text, and each later run loses its selected prefix. The
 * changes are wrapped in a newly created text-changed command, which is published on the run
 * undo/redo event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Service
{
    public class StandardStringOperationService : IStandardStringOperationService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Func<ITextChangedCommand> _createTextChangedCommand;
        private readonly IClipboardWrapper _clipboardWrapper;

        public StandardStringOperationService(IEventAggregator eventAggregator, Func<ITextChangedCommand> createTextChangedCommand, IClipboardWrapper clipboardWrapper)
        {
            _createTextChangedCommand = createTextChangedCommand;
            _clipboardWrapper = clipboardWrapper;
            _eventAggregator = eventAggregator;
        }

        public void PasteText(IEditableGridComponentViewModel component, string text)
        {
            Selection selection = component.Selection;
            // int.MaxValue marks an absent selection start or length, so the edit falls back to
            // the caret position and removes nothing.
            var start = selection.Start == int.MaxValue ? component.CaretIndex : selection.Start;
            var length = selection.Length == int.MaxValue ? 0 : selection.Length;

            var inline = component.Model.GetInlineContentFor(start);

            int caretOffset = start - inline.CaretOffset;
            string content = inline.TextValue ?? string.Empty;
            // Only the part of the selection that fits in the first run is removed there. For
            // example, a run "hello" with CaretOffset 10, start 12 and length 8 gives caretOffset
            // 2 and fragmentLength 3.
            int fragmentLength = Math.Min(length, content.Length - caretOffset);

            // This is the count still to remove from later runs, less ContentStartOffset for each
            // run boundary crossed. Continuing the example with ContentStartOffset 2, next = 8 - 3
            // - 2 = 3.
            int next = length - fragmentLength - component.ContentStartOffset;
            string newText = content.Remove(caretOffset, fragmentLength).Insert(caretOffset, text);

            List<TextChangedArg> changes = new List<TextChangedArg>{
                new TextChangedArg(text.Length, start, fragmentLength, content, newText, inline.BaselineAlignment)
            };

            int newStart = start + text.Length + component.ContentStartOffset;
            caretOffset = 0;

            // Each later run loses characters from its start. With next 3, the run "world" becomes
            // "ld" and next falls to -2, which ends the loop. A run that is emptied completely
            // gets null as its new text.
            while (next > 0)
            {
                inline = inline.NextInline;
                content = inline.TextValue;
                fragmentLength = Math.Min(next, content.Length - caretOffset);

                string cnn = fragmentLength == content.Length ? null : content.Remove(caretOffset, fragmentLength);

                changes.Add(new TextChangedArg(0, newStart, fragmentLength, content, cnn, inline.BaselineAlignment));
                next -= fragmentLength + component.ContentStartOffset;
            }

            // Both bounds come from the first change only: its offset plus its removed length, and
            // its offset plus its added length.
            int start1 = changes[0].Offset + changes[0].RemovedLength;
            int end = changes[0].Offset + changes[0].AddedLength;

            var command = _createTextChangedCommand();
            command.Initialize(changes, component, component.MarkerViewModel.SelectableMarkersList, start1, end);
            _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        public void CopyText(IEditableGridComponentViewModel component)
        {
            var start = component.Selection.Start;
            var length = component.Selection.Length;
            var inlines = component.Model.GetInlineContentFor(start, length);
            var indexes = GetFragmentIndexes(inlines, start, length);
            var text = GetTextData(inlines, indexes);

            _clipboardWrapper.SetText(text);
        }

        public void CutText(IEditableGridComponentViewModel component)
        {
            var start = component.Selection.Start;
            var length = component.Selection.Length;
            var inlines = component.Model.GetInlineContentFor(start, length);
            var indexes = GetFragmentIndexes(inlines, start, length);
            var text = GetTextData(inlines, indexes);

            _clipboardWrapper.SetText(text);
            // Pasting an empty string over the selection deletes the text that was just copied.
            PasteText(component, string.Empty);
        }

        private static IList<(int Index, int Length)> GetFragmentIndexes(IList<ITextBoxRunViewModel> inlines, int startPosition, int selectionLength)
        {
            IList<(int Index, int Length)> result = new List<(int Index, int Length)>();
            int inlinesCount = inlines.Count;
            if (inlinesCount == 1)
            {
                // A selection inside one run is a single slice that starts at the position
                // relative to that run.
                result.Add((startPosition - inlines[0].CaretOffset, selectionLength));
                return result;
            }

            var firstInline = inlines[0];
            var lastInline = inlines[inlinesCount - 1];
            int index = startPosition - firstInline.CaretOffset;

            result.Add((index, firstInline.TextValueLength - index));

            for (int i = 1; i < inlinesCount - 1; i++)
            {
                result.Add((0, inlines[i].TextValueLength));
            }

            // The last run contributes from its start up to the selection end. For example, start
            // 12, length 8 and a last run at CaretOffset 17 give 3.
            var length = selectionLength + startPosition - lastInline.CaretOffset;
            result.Add((0, length));

            return result;
        }

        private static string GetTextData(IList<ITextBoxRunViewModel> inlines, IList<(int Index, int Length)> fragmentIndexes)
        {
            var sb = new StringBuilder();
            // Each entry in fragmentIndexes must match the inline at the same index. A slice
            // outside a run's text makes Substring throw.
            for (int i = 0; i < inlines.Count; i++)
            {
                (int index, int length) = fragmentIndexes[i];
                sb.Append(inlines[i].TextValue.Substring(index, length));
            }
            return sb.ToString();
        }
    }
}
