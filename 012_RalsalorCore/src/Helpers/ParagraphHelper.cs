/*
 * Keeps a rich text box's leading Paragraph in step with a collection of run view models through
 * an attached property, and turns the box's text edits into offset-adjusted change records.
 * Setting ParagraphContent builds one inline per run view model, records where the first inline
 * starts, and subscribes to the box's text and structure events and to the view model's
 * ModelInlineContent. It also stores an action that undoes those subscriptions the next time the
 * value changes. Later inserts and removals in ModelInlineContent are mirrored into the paragraph
 * by OnCollectionChanged. OnDocumentStructureChanged snapshots the model runs before
 * SyncInlineData and, when runs are merged, maps each TextChange through the merge data in
 * CreateTextChangeParams.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.Core.Helpers
{
    public static class ParagraphHelper
    {
        /// <summary>
        /// The value set here is read only once, to build the initial inlines. Later updates come
        /// from the view model's ModelInlineContent, not from this collection.
        /// </summary>
        public static readonly DependencyProperty ParagraphContentProperty =
            DependencyProperty.RegisterAttached("ParagraphContent", typeof(ObservableCollection<ITextBoxRunViewModel>), typeof(ParagraphHelper),
                new PropertyMetadata(null, ParagraphContentChanged));

        /// <summary>
        /// Symbol offset from the document start to the first inline's content start. It is written
        /// only when a non-empty collection is applied and is otherwise left as it was, with a
        /// default of 0.
        /// </summary>
        public static readonly DependencyProperty ParagraphContentStartOffsetProperty =
            DependencyProperty.RegisterAttached("ParagraphContentStartOffset", typeof(int), typeof(ParagraphHelper),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Detaches the handlers that the last value attached.
        /// </summary>
        private static readonly DependencyProperty DetachHandlersProperty =
            DependencyProperty.RegisterAttached("DetachHandlers", typeof(Action), typeof(ParagraphHelper));

        /// <summary>
        /// A value set on a CustomRichTextBox with a view model, a document, a leading Paragraph and
        /// a collection is wired fully; any other ICustomRichTextBox gets only the structure-change
        /// handler. The handlers of the previous value are detached first, so setting the value
        /// again or clearing it leaves no earlier subscription behind.
        /// </summary>
        private static void ParagraphContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d.GetValue(DetachHandlersProperty) as Action)?.Invoke();

            // The pattern checks run in order and bind the locals used below. If any check fails,
            // for example NewValue is null because the property was cleared, control falls to the
            // ICustomRichTextBox branch, which still attaches the structure handler.
            if (d is CustomRichTextBox customRichTextBox && customRichTextBox.DataContext is ICustomRichTextBoxViewModel viewModel
                                                         && customRichTextBox.Document is { } document
                                                         && document.Blocks.FirstBlock is Paragraph paragraph
                                                         && e.NewValue is ObservableCollection<ITextBoxRunViewModel> inlineContent)
            {
                // The current thread's culture becomes the language of the box, the document and
                // the paragraph, and the created inlines are given that same language.
                customRichTextBox.Language = XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                document.Language = customRichTextBox.Language;
                document.PagePadding = new Thickness(0);

                paragraph.Language = customRichTextBox.Language;

                // Runs are appended after any inlines the paragraph already holds. An empty
                // collection adds none and leaves the start offset untouched.
                if (inlineContent.Count > 0)
                {
                    foreach (var modelTextBoxRunViewModel in inlineContent)
                    {
                        var run = customRichTextBox.CreateInlineFor(modelTextBoxRunViewModel, customRichTextBox.Language, viewModel);
                        paragraph.Inlines.Add(run);
                    }

                    // GetOffsetToPosition counts symbols, so the stored value includes the element
                    // tags passed before the first inline's text, not only characters.
                    var offset = document.ContentStart.GetOffsetToPosition(paragraph.Inlines.FirstInline.ContentStart);
                    SetParagraphContentStartOffset(d, offset);
                }

                // A method group is used here, so the -= in the detach action removes it:
                // delegates for the same target and method compare equal.
                customRichTextBox.TextValueChanged += viewModel.OnTextValueChanged;
                customRichTextBox.DocumentStructureChanged += OnDocumentStructureChanged;

                var modelInlineContent = viewModel.ModelInlineContent;
                // The lambda is kept in a local so the detach action can remove this exact
                // delegate; a second lambda would not compare equal, and -= would leave the
                // subscription in place.
                NotifyCollectionChangedEventHandler collectionChanged = (sender, eventArg) => OnCollectionChanged(paragraph, sender, eventArg);
                modelInlineContent.CollectionChanged += collectionChanged;

                // Stored on the element itself, so the next change of ParagraphContent on this
                // element undoes exactly these three subscriptions.
                d.SetValue(DetachHandlersProperty, new Action(() =>
                {
                    customRichTextBox.TextValueChanged -= viewModel.OnTextValueChanged;
                    customRichTextBox.DocumentStructureChanged -= OnDocumentStructureChanged;
                    modelInlineContent.CollectionChanged -= collectionChanged;
                }));

                // Without this return, the fallback below would add a second structure handler.
                return;
            }

            if (d is ICustomRichTextBox richTextBox)
            {
                richTextBox.DocumentStructureChanged += OnDocumentStructureChanged;
                d.SetValue(DetachHandlersProperty, new Action(() => richTextBox.DocumentStructureChanged -= OnDocumentStructureChanged));
            }
        }

        /// <summary>
        /// Mirrors ModelInlineContent changes into the paragraph by position, matching inlines to
        /// items through the DataItem of their Run.Text binding. The box and its view model are
        /// found from the paragraph's parents at call time. If the paragraph is no longer in a
        /// FlowDocument hosted by an ICustomRichTextBox, removals still happen but additions are
        /// skipped.
        /// </summary>
        private static void OnCollectionChanged(Paragraph paragraph, object sender, NotifyCollectionChangedEventArgs e)
        {
            var customRichTextBox = ((paragraph.Parent as FlowDocument)?.Parent as ICustomRichTextBox);
            var model = customRichTextBox?.DataContext as ICustomRichTextBoxViewModel;

            var oldItems = e.OldItems;
            var newItems = e.NewItems;

            // Removal starts at OldStartingIndex, e.g. index 2 with one item checks inline 2. An
            // inline is removed only when its binding's DataItem is the removed item, so an inline
            // bound to something else stays. offset grows only while the index is inside Inlines.
            if (oldItems is not null)
            {
                var offset = 0;
                foreach (var item in oldItems)
                {
                    var i = e.OldStartingIndex + offset;
                    if (paragraph.Inlines.Count > i)
                    {
                        var inline = paragraph.Inlines.ElementAt(i);

                        if (inline.GetBindingExpression(Run.TextProperty)?.DataItem == item)
                        {
                            paragraph.Inlines.Remove(inline);
                        }

                        offset++;
                    }
                }
            }

            if (newItems is not null && customRichTextBox is not null)
            {
                var offset = 0;
                // Each element is cast to ITextBoxRunViewModel, so an element of another type
                // throws InvalidCastException. An item is expected at NewStartingIndex plus its
                // position in NewItems.
                foreach (ITextBoxRunViewModel viewModel in newItems)
                {
                    var i = e.NewStartingIndex + offset;

                    // Past the end, a run is appended; the check below then examines that appended
                    // run at index i.
                    if (paragraph.Inlines.Count <= i)
                    {
                        var run = customRichTextBox.CreateInlineFor(viewModel, paragraph.Language, model);

                        paragraph.Inlines.Add(run);
                    }

                    var inline = paragraph.Inlines.ElementAt(i);
                    // A run is inserted when the inline at that index is not bound to this view
                    // model. For example, NewStartingIndex 1 with three inlines puts the new run
                    // at index 1 and shifts the old one to 2.
                    if (inline.GetBindingExpression(Run.TextProperty)?.DataItem != viewModel)
                    {
                        var run = customRichTextBox.CreateInlineFor(viewModel, paragraph.Language, model);
                        paragraph.Inlines.InsertBefore(inline, run);
                    }

                    offset++;
                }
            }
        }

        /// <summary>
        /// Builds the record raised through DocumentStructureChanged: the model runs as they were
        /// before this edit, plus the translated changes. An invisible box, a view model of another
        /// type or with NoReportHistory set, or an event with no changes yields empty lists and
        /// carets of 0.
        /// </summary>
        private static DocumentStructureChangedArgs OnDocumentStructureChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is not ICustomRichTextBox { IsVisible: true } richTextBox
                || richTextBox.DataContext is not ICustomRichTextBoxViewModel { NoReportHistory: false } viewModel
                || e.Changes.Count == 0)
                return new DocumentStructureChangedArgs();

            var needMergeRuns = richTextBox.NeedMergeRuns();
            IList<MergedRunData> mergedRunData = new List<MergedRunData>();

            var inlineSpans = new List<InlineSpan>();

            // Spans are taken before NormalizeTextBoxRunViewModels, so they describe the runs
            // before merging. They are 1-based and inclusive: run lengths 3 and 5 give [1,3] and
            // [4,8].
            if (needMergeRuns)
            {
                InlineSpan? savedSpan = null;

                foreach (var textBoxRunViewModel in richTextBox.TextBoxRunViewModels)
                {
                    if (savedSpan == null)
                    {
                        savedSpan = new InlineSpan(1, textBoxRunViewModel.AbsoluteLength);
                        inlineSpans.Add(savedSpan.Value);
                    }
                    else
                    {
                        var newSpan = new InlineSpan(savedSpan.Value.End + 1, savedSpan.Value.End + textBoxRunViewModel.AbsoluteLength);
                        inlineSpans.Add(newSpan);
                        savedSpan = newSpan;
                    }
                }

                // CreateTextChangeParams consumes this list by removing entries. Without merging,
                // both the list and the spans stay empty, so every change passes through
                // unchanged.
                mergedRunData = richTextBox.NormalizeTextBoxRunViewModels();
            }

            // Read after normalization, so SyncInlineData receives the merged runs.
            var textBoxRunViewModels = richTextBox.TextBoxRunViewModels;

            var modelInlineContent = viewModel.ModelInlineContent;
            var offset = 0;

            // Each snapshot's offset is a running sum of the earlier TextLength values plus
            // ContentStartOffset per run: with ContentStartOffset 2 and lengths 3 and 4, the
            // offsets are 0 and 5. PrevValue is used when it is set. ToList forces the lazy Select
            // to run now, before SyncInlineData alters the models.
            var previousData = modelInlineContent.Select(x =>
            {
                var results = new InlineDataModel(x.BaselineAlignment, x.PrevValue ?? x.TextValue, offset);
                offset += results.TextLength + viewModel.ContentStartOffset;

                return results;

            }).ToList();

            viewModel.SyncInlineData(textBoxRunViewModels);

            // Changes are translated after the sync, but from the spans and merge data gathered
            // before it.
            var textChangeParams = CreateTextChangeParams(mergedRunData, e.Changes, inlineSpans);

            richTextBox.RecreateRunsWhenWrongTextSizeOrBaselineAlignment(viewModel);

            return new DocumentStructureChangedArgs(previousData, textChangeParams);
        }

        /// <summary>
        /// Selects spans overlapping [Offset, Offset + AddedLength − RemovedLength − 1]. For Offset
        /// 3 with 2 added and 0 removed, the range [3,4] touches both [1,3] and [4,8]. If nothing
        /// is net added, the range ends before Offset, so only a span that starts before Offset and
        /// reaches it counts.
        /// </summary>
        private static IList<InlineSpan> GetInlinesInRangeCount(TextChange change, IList<InlineSpan> inlineSpans)
        {
            return inlineSpans.Where(model =>
                    change.Offset + (change.AddedLength - change.RemovedLength) - 1 >= model.Start &&
                    change.Offset <= model.End)
                .ToList();
        }

        /// <summary>
        /// Translates each TextChange, trying the merge patterns below in order. The first match
        /// emits a record for the merged run instead of the change, adds change.Offset to
        /// movedSpaces and removes that merge entry, so it cannot match a later change. Changes are
        /// handled in collection order, so moved spaces from earlier changes shift the later ones.
        /// </summary>
        private static IList<TextChangeParams> CreateTextChangeParams(IList<MergedRunData> mergedRunData, ICollection<TextChange> changesCollection,
            IList<InlineSpan> inlineSpans)
        {
            var result = new List<TextChangeParams>();
            var movedSpaces = new List<int>();

            foreach (var change in changesCollection)
            {
                var inlinesInRange = GetInlinesInRangeCount(change, inlineSpans);

                // ToLeftInline whose Target second element equals the change offset; reported as
                // SourceLength inserted one position before the change.
                var mergeRunDataNode = mergedRunData.FirstOrDefault(data => data.Direction == MergeDirections.ToLeftInline && data.Target.Item2 == change.Offset);
                if (mergeRunDataNode != null)
                {
                    var offset = change.Offset - 1;
                    result.Add(new TextChangeParams(mergeRunDataNode.SourceLength, offset, 0));
                    movedSpaces.Add(change.Offset);
                    mergedRunData.Remove(mergeRunDataNode);
                    continue;
                }

                // Same direction, with the Target first element at the end of the removed text. It
                // is taken only when the change adds more than it removes, and is reported as
                // TargetLength inserted one past that end.
                mergeRunDataNode = mergedRunData.FirstOrDefault(data => data.Direction == MergeDirections.ToLeftInline && data.Target.Item1 == change.Offset + change.RemovedLength);
                if (mergeRunDataNode != null && change.AddedLength - change.RemovedLength > 0)
                {
                    var offset = change.Offset + change.RemovedLength + 1;
                    result.Add(new TextChangeParams(mergeRunDataNode.TargetLength, offset, 0));
                    movedSpaces.Add(change.Offset);
                    mergedRunData.Remove(mergeRunDataNode);
                    continue;
                }

                // ToRightInline whose Source first element sits at the end of the removed text;
                // reported as SourceLength inserted one past it.
                mergeRunDataNode = mergedRunData.FirstOrDefault(data => data.Direction == MergeDirections.ToRightInline && data.Source.Item1 == change.Offset + change.RemovedLength);
                if (mergeRunDataNode != null)
                {
                    var offset = change.Offset + change.RemovedLength + 1;
                    result.Add(new TextChangeParams(mergeRunDataNode.SourceLength, offset, 0));
                    movedSpaces.Add(change.Offset);
                    mergedRunData.Remove(mergeRunDataNode);
                    continue;
                }

                // ToRightInline whose Source second element sits at that position; reported as
                // TargetLength inserted one past it.
                mergeRunDataNode = mergedRunData.FirstOrDefault(data => data.Direction == MergeDirections.ToRightInline && data.Source.Item2 == change.Offset + change.RemovedLength);
                if (mergeRunDataNode != null)
                {
                    var offset = change.Offset + change.RemovedLength + 1;
                    result.Add(new TextChangeParams(mergeRunDataNode.TargetLength, offset, 0));
                    movedSpaces.Add(change.Offset);
                    mergedRunData.Remove(mergeRunDataNode);
                    continue;
                }

                // When the change spans three runs and exactly two merge entries remain, a single
                // record with the first entry's SourceLength at the change offset stands for both.
                // Both source starts are kept as moved spaces.
                if (inlinesInRange.Count == 3 && mergedRunData.Count == 2)
                {
                    var offset = change.Offset;
                    result.Add(new TextChangeParams(mergedRunData[0].SourceLength, offset, 0));
                    movedSpaces.AddRange(mergedRunData.Select(x => x.Source.Item1));
                    mergedRunData.Clear();
                    continue;
                }


                // Each moved space strictly before the change offset shifts it left by 2: moved
                // spaces 5 and 12 with a change at 10 give offset 8.
                var subtractDeltaOffset = 0;
                foreach (var mergedRunDataModel in movedSpaces)
                {
                    if (mergedRunDataModel < change.Offset)
                    {
                        subtractDeltaOffset += 2;
                    }
                }

                result.Add(new TextChangeParams(change.AddedLength, change.Offset - subtractDeltaOffset, change.RemovedLength));
            }

            return result;
        }

        /// <summary>
        /// Standard attached-property setter. Setting the value runs ParagraphContentChanged, which
        /// rewires handlers every time the value changes.
        /// </summary>
        public static void SetParagraphContent(DependencyObject element, ObservableCollection<ITextBoxRunViewModel> value)
        {
            element.SetValue(ParagraphContentProperty, value);
        }

        public static ObservableCollection<ITextBoxRunViewModel> GetParagraphContent(DependencyObject element)
        {
            // The cast yields null when the property was never set.
            return (ObservableCollection<ITextBoxRunViewModel>)element.GetValue(ParagraphContentProperty);
        }

        public static void SetParagraphContentStartOffset(DependencyObject element, int value)
        {
            element.SetValue(ParagraphContentStartOffsetProperty, value);
        }

        /// <summary>
        /// Unboxes the stored int, which is 0 unless a non-empty collection was applied.
        /// </summary>
        public static int GetParagraphContentStartOffset(DependencyObject element)
            => (int)element.GetValue(ParagraphContentStartOffsetProperty);

        /// <summary>
        /// 1-based, inclusive character range of one run before merging, built in
        /// OnDocumentStructureChanged.
        /// </summary>
        private readonly struct InlineSpan
        {
            public InlineSpan(int start, int end)
            {
                Start = start;
                End = end;
            }

            public int Start { get; }

            public int End { get; }
        }
    }
}
