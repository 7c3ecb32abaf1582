/*
 * Extends the WPF rich text box for editing a single paragraph of runs, each bound to a run view
 * model and split by baseline alignment into normal, superscript and subscript text. Preview input
 * and drag events record a caret index before each edit. TextChanged then asks the
 * DocumentStructureChanged handler for change arguments, fills in the caret before and after, and
 * passes them on through TextValueChanged. Callers use NeedMergeRuns and
 * NormalizeTextBoxRunViewModels to merge neighbouring runs that share an alignment, and use
 * RecreateRunsWhenWrongTextSizeOrBaselineAlignment to rebuild runs whose size or alignment has
 * drifted from their view model. On layout, the caret is scaled back against the control's
 * horizontal scale transform.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.ValueConverters;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.Views
{
    public class CustomRichTextBox : RichTextBox, ICustomRichTextBox
    {
        private const BindingFlags ReflectionFlags = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// These members are non-public in WPF's text selection, so they are looked up by name
        /// through reflection once, when the type is first used; OnLayoutUpdated uses all three to
        /// reach the caret's visual element.
        /// </summary>
        private static readonly MethodInfo UpdateCaretAndHighlightMethodInfo =
            new Func<MethodInfo>(() => typeof(TextSelection).GetMethod("System.Windows.Documents.ITextSelection.UpdateCaretAndHighlight", ReflectionFlags)).Invoke();

        private static readonly PropertyInfo CaretPropertyInfo =
            new Func<PropertyInfo>(() => typeof(TextSelection).GetProperty("CaretElement", ReflectionFlags)).Invoke();

        private static readonly FieldInfo CaretElementFieldInfo =
            new Func<FieldInfo>(() => typeof(TextSelection).Assembly.GetType("System.Windows.Documents.CaretElement").GetField("_caretElement", ReflectionFlags)).Invoke();


        private const double DefaultScale = 1d;
        /// <summary>
        /// Static, so the value last set on any instance through NavigatorScaleProperty is the one
        /// OnLayoutUpdated reads for every instance.
        /// </summary>
        private static double _navigatorScale = DefaultScale;

        public static readonly DependencyProperty NavigatorScaleProperty =
            DependencyProperty.Register("NavigatorScale",
                                        typeof(double),
                                        typeof(CustomRichTextBox),
                                        new PropertyMetadata(DefaultScale,
                                                             new PropertyChangedCallback(PropertyChangedCallback)));

        private readonly object _locker = new object();

        /// <summary>
        /// Caret index taken before an edit, on key down, mouse down or drag enter; TextChanged
        /// falls back to it as the previous caret when a change is not a single edit.
        /// </summary>
        private int _storedCaretIndex;

        /// <summary>
        /// Symbol offset from the document start to the first inline's content, set in OnLoaded, so
        /// caret indices count from the first character of the paragraph's text rather than from
        /// the document start.
        /// </summary>
        private int _inlineOffset;

        /// <summary>
        /// While true, TextChanged returns at once; NormalizeTextBoxRunViewModels sets it around
        /// its own edits to run text.
        /// </summary>
        public bool IsNormalize;

        public double NavigatorScale
        {
            get => (double)GetValue(NavigatorScaleProperty);
            set => SetValue(NavigatorScaleProperty, value);
        }

        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) => _navigatorScale = (double)e.NewValue;

        /// <summary>
        /// Keeps the caret from being stretched: its visual gets an X scale of 1 / ScaleX /
        /// NavigatorScale. For example, a ScaleX of 2 with a navigator scale of 1 gives the caret
        /// 0.5, so it is drawn at its normal width.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            if (!(RenderTransform is TransformGroup transformGroup)) { return; }
            // SingleOrDefault expects at most one ScaleTransform in the group.
            var scaleTransform = transformGroup.Children.OfType<ScaleTransform>().SingleOrDefault();

            if (scaleTransform == null || scaleTransform.ScaleX == DefaultScale && _navigatorScale == DefaultScale)
            {
                return;
            }

            var caretElement = CaretPropertyInfo.GetValue(Selection, null);
            if (caretElement == null) { return; }

            // The caret's visual may not exist yet; asking the selection to update its caret and
            // highlight can create it, after which the field is read again.
            if (!(CaretElementFieldInfo.GetValue(caretElement) is UIElement uiElement))
            {
                UpdateCaretAndHighlightMethodInfo.Invoke(Selection, null);
                uiElement = CaretElementFieldInfo.GetValue(caretElement) as UIElement;
            }

            if (uiElement == null) { return; }

            var scale = new ScaleTransform(DefaultScale / scaleTransform.ScaleX / _navigatorScale, DefaultScale);

            uiElement.RenderTransform = scale;
        }

        public CustomRichTextBox()
        {
            Loaded += OnLoaded;
            TextChanged += CustomRichTextBox_TextChanged;
            Unloaded += CustomRichTextBox_Unloaded;
            PreviewDragEnter += CustomRichTextBox_PreviewDragEnter;
            PreviewDrop += CustomRichTextBox_PreviewDrop;
            PreviewKeyDown += OnPreviewKeyDown;
            PreviewMouseDown += OnPreviewMouseDown;
            SelectionChanged += OnSelectionChanged;
            LayoutUpdated += OnLayoutUpdated;
        }

        /// <summary>
        /// Detaches every handler the constructor attached and drops all subscribers of both public
        /// events.
        /// </summary>
        private void CustomRichTextBox_Unloaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            LayoutUpdated -= OnLayoutUpdated;
            TextChanged -= CustomRichTextBox_TextChanged;
            Unloaded -= CustomRichTextBox_Unloaded;
            PreviewDragEnter -= CustomRichTextBox_PreviewDragEnter;
            PreviewDrop -= CustomRichTextBox_PreviewDrop;
            PreviewKeyDown -= OnPreviewKeyDown;
            PreviewMouseDown -= OnPreviewMouseDown;
            SelectionChanged -= OnSelectionChanged;
            TextValueChanged = null;
            DocumentStructureChanged = null;
        }

        /// <summary>
        /// When the caret leaves the paragraph's last inline and that inline is empty, the empty
        /// inline is removed. An inline that still holds the caret, or that has any content, is
        /// left in place.
        /// </summary>
        private void OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Get current caret index
            var currentCaretIndex = GetCaretPosition();

            // If it's the same as previous then return
            if (currentCaretIndex == _storedCaretIndex) { return; }

            if (!(Document.Blocks.FirstBlock is Paragraph firstBlock)) { return; }
            var smallestInline = firstBlock.Inlines.LastInline;
            if (smallestInline == null) { return; }

            var smallInlineStart = smallestInline.ContentStart;
            var smallInlineEnd = smallestInline.ContentEnd;

            int currentPosition = Document.ContentStart.GetOffsetToPosition(CaretPosition);
            int smallInlinePositionsStart = Document.ContentStart.GetOffsetToPosition(smallInlineStart);
            int smallInlinePositionsEnd = Document.ContentStart.GetOffsetToPosition(smallInlineEnd);
            if (smallInlinePositionsStart <= currentPosition && currentPosition <= smallInlinePositionsEnd) { return; }

            // delete inline as it shouldn't be present if not containing caret
            if (Math.Abs(smallInlinePositionsStart - smallInlinePositionsEnd) == 0)
            {
                firstBlock.Inlines.Remove(smallestInline);
            }
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e) => StoreCaretIndex(null);

        private void OnPreviewKeyDown(object sender, KeyEventArgs e) => StoreCaretIndex(e.Key);

        private int GetCaretPositionFromSelection() => Document.ContentStart.GetOffsetToPosition(Selection.End) - _inlineOffset;

        private int GetCaretPosition() => Document.ContentStart.GetOffsetToPosition(CaretPosition) - _inlineOffset;

        /// <summary>
        /// A null key means a mouse press, which only records the index. A Delete with an empty
        /// selection removes the character after the caret, so the stored index is moved one past
        /// it; a caret at 5 is stored as 6.
        /// </summary>
        private void StoreCaretIndex(Key? key)
        {
            lock (_locker)
            {
                _storedCaretIndex = GetCaretPositionFromSelection();
                if (key == null) { return; }

                if (key == Key.Delete && Selection.Start.CompareTo(Selection.End) == 0)
                {
                    _storedCaretIndex++;
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!(Document.Blocks.FirstBlock is Paragraph firstBlock) || firstBlock.Inlines.Count == 0) { return; }
            _inlineOffset = Document.ContentStart.GetOffsetToPosition(firstBlock.Inlines.FirstInline.ContentStart);
        }

        /// <summary>
        /// Drops are refused when the selection's start and end sit in different parent elements,
        /// for example when it spans two runs.
        /// </summary>
        private void CustomRichTextBox_PreviewDrop(object sender, DragEventArgs e)
        {
            if (Selection.Start.Parent == Selection.End.Parent) { return; }

            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void CustomRichTextBox_PreviewDragEnter(object sender, DragEventArgs e)
        {
            lock (_locker)
            {
                _storedCaretIndex = GetCaretPositionFromSelection();

                if (Selection.Start.Parent == Selection.End.Parent) { return; }

                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        /// <summary>
        /// When a handler returns arguments, CurrentCaret is the selection end after the edit. With
        /// exactly one change, PreviousCaret is that change's offset plus its removed length minus
        /// the inline offset: offset 12, 3 removed and an inline offset of 2 give 13. Otherwise the
        /// index stored before the edit is used.
        /// </summary>
        private void CustomRichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Normalization should not be involved when text is automatically changed
            lock (_locker)
            {
                if (IsNormalize) { return; }

                // With several subscribers, the delegate call returns only the last handler's
                // result.
                var documentStructureChangedArgs = DocumentStructureChanged?.Invoke(sender, e);

                if (documentStructureChangedArgs != null)
                {
                    var currentCaret = GetCaretPositionFromSelection();

                    documentStructureChangedArgs.CurrentCaret = currentCaret;


                    documentStructureChangedArgs.PreviousCaret = documentStructureChangedArgs.Changes.Count == 1
                            ? documentStructureChangedArgs.Changes[0].Offset + documentStructureChangedArgs.Changes[0].RemovedLength - _inlineOffset
                            : _storedCaretIndex;
                }

                TextValueChanged?.Invoke(sender, documentStructureChangedArgs);
            }
        }

        public event TextValueChangedHandler TextValueChanged;

        public event DocumentStructureChangedHandler DocumentStructureChanged;

        /// <summary>
        /// Font size is bound only when a grid view model is given: a multi-binding feeds its
        /// FontSize and the run's alignment to FontSizeForInlineConverter. Run text is always bound
        /// to the view model's TextValue, and both bindings use the view model as their source.
        /// </summary>
        public Run CreateInlineFor(ITextBoxRunViewModel runViewModel, XmlLanguage language,
                                   ICustomRichTextBoxViewModel editableGridComponentViewModel)
        {
            var inline = new Run { BaselineAlignment = (BaselineAlignment)runViewModel.BaselineAlignment, Language = language };

            if (editableGridComponentViewModel != null)
            {
                var fontSizeBinding = new Binding(path: nameof(editableGridComponentViewModel.FontSize))
                {
                    Source = editableGridComponentViewModel,
                    Mode = BindingMode.OneWay
                };

                var baseLineAlignmentBinding = new Binding(path: nameof(runViewModel.BaselineAlignment))
                {
                    Source = runViewModel,
                    Mode = BindingMode.OneWay
                };

                // MultiBinding to bind TextSize property taken from data binding to view model's property

                var textSizeMultiBinding = new MultiBinding()
                {
                    Converter = new FontSizeForInlineConverter(),
                    Bindings = { fontSizeBinding, baseLineAlignmentBinding }
                };

                inline.SetBinding(TextElement.FontSizeProperty, textSizeMultiBinding);
            }

            var textBinding = new Binding(path: nameof(runViewModel.TextValue)) { Source = runViewModel };
            inline.SetBinding(Run.TextProperty, textBinding);

            return inline;
        }

        /// <summary>
        /// A run is rebuilt when its FontSize differs by more than 0.001 from the view model's
        /// FontSize times the alignment multiplier (1 for Baseline, otherwise
        /// IndexedTextMultiplier), or when its alignment no longer matches its run view model's.
        /// Runs without a bound run view model are never rebuilt. Each replacement is inserted
        /// before the old run, the old run is removed, and its bindings are cleared. History
        /// reporting is turned off for the swap and then restored to its earlier value.
        /// </summary>
        public void RecreateRunsWhenWrongTextSizeOrBaselineAlignment(ICustomRichTextBoxViewModel viewModel)
        {
            if (!(Document is FlowDocument document)
                    || !(document.Blocks.FirstBlock is Paragraph paragraph)) { return; }

            // Run does not use TextSizeProperty (unlike InlineUI)
            // Workaround: Update when Run's FontSize does not match with viewModel.TextSize * BaselineAlignmentMultiplier

            var brokenInlines = paragraph.Inlines.OfType<Run>()
                                         .Where(inline =>
                                         {
                                             bool hasInlineProblem = false;
                                             var baselineAlignmentMultiplier =
                                                     inline.BaselineAlignment == BaselineAlignment.Baseline ? 1 : FontSizeForInlineConverter.IndexedTextMultiplier;
                                             double calculatedTextSize = baselineAlignmentMultiplier * viewModel.FontSize;

                                             if (Math.Abs(inline.FontSize - calculatedTextSize) > 0.001)
                                             { hasInlineProblem = true; }

                                             var inlineViewModel = (inline.GetBindingExpression(Run.TextProperty)
                                                                          ?.DataItem) as ITextBoxRunViewModel;
                                             if (inlineViewModel == null) { return false; }

                                             if (inline.BaselineAlignment != (BaselineAlignment)inlineViewModel.BaselineAlignment) { hasInlineProblem = true; }

                                             return hasInlineProblem;
                                         }).ToList();

            if (brokenInlines.Count == 0) { return; }

            bool changeState = viewModel.NoReportHistory;
            viewModel.NoReportHistory = true;

            foreach (var inline in brokenInlines)
            {
                var inlineViewModel = (inline.GetBindingExpression(Run.TextProperty)?.DataItem) as ITextBoxRunViewModel;
                if (inlineViewModel == null) { throw new NotSupportedException(); }

                var newInline = CreateInlineFor(inlineViewModel, inline.Language, viewModel);
                paragraph.Inlines.InsertBefore(inline, newInline);
                paragraph.Inlines.Remove(inline);

                BindingOperations.ClearAllBindings(inline);
            }

            viewModel.NoReportHistory = changeState;
        }

        // Required because we need to get text as displayed.
        object ICustomRichTextBox.DataContext => base.DataContext;

        /// <summary>
        /// Has a side effect: a run with no bound view model, or with one whose alignment differs
        /// from the run's, gets a new view model built from its own alignment and text and is
        /// rebound to it. The result follows the order of the runs, and other inline types are
        /// skipped.
        /// </summary>
        public IList<ITextBoxRunViewModel> TextBoxRunViewModels
        {
            get
            {
                if (!(Document is FlowDocument document)
                        || !(document.Blocks.FirstBlock is Paragraph paragraph))
                {
                    return new List<ITextBoxRunViewModel>();
                }

                var inlines = paragraph.Inlines.OfType<Run>();

                var runViewModels = new List<ITextBoxRunViewModel>();

                foreach (var inline in inlines)
                {
                    var viewModel = (inline.GetBindingExpression(Run.TextProperty)?.DataItem as ITextBoxRunViewModel);

                    if (viewModel != null && (BaselineAlignment)viewModel.BaselineAlignment == inline.BaselineAlignment)
                    {
                        runViewModels.Add(viewModel);
                    }
                    else
                    {
                        // Createing a separate viewModel for inline when it is formated with indexed baseline (superscript and subscript)
                        var runViewModel = TextRunViewModelBuilder.CreateFor(inline.BaselineAlignment, inline.Text);
                        var textBinding = new Binding(path: nameof(runViewModel.TextValue)) { Source = runViewModel };
                        inline.SetBinding(Run.TextProperty, textBinding);
                        runViewModels.Add(runViewModel);
                    }
                }

                return runViewModels;
            }
        }

        bool ICustomRichTextBox.IsVisible => base.IsVisible;

        /// <summary>
        ///     Returns merged run data to update RulersViewModel in time without any corresponding events.
        /// </summary>
        /// <returns></returns>
        public IList<MergedRunData> NormalizeTextBoxRunViewModels()
        {
            var mergedRunsData = new List<MergedRunData>();

            if (!(Document is FlowDocument document)
                    || !(document.Blocks.FirstBlock is Paragraph paragraph)) { return mergedRunsData; }

            IsNormalize = true;

            var start = document.ContentStart;
            BaselineAlignment? currentBaselineAlignmentValue = null;
            Run currentRun = null;

            var removedRuns = new List<Run>();

            var runs = paragraph.Inlines.OfType<Run>().ToList();
            int offset = 0;

            foreach (var run in runs)
            {
                if (currentBaselineAlignmentValue == run.BaselineAlignment)
                {
                    var hasProblem = currentRun.GetBindingExpression(Run.TextProperty) != null;
                    var runShouldBeRestyled = hasProblem ? currentRun : run;
                    var runShouldBeRemoved = hasProblem ? run : currentRun;

                    int mergedRunStartOffset = start.GetOffsetToPosition(runShouldBeRemoved.ElementStart) - offset;
                    int mergedRunEndOffset = start.GetOffsetToPosition(runShouldBeRemoved.ElementEnd) - offset;
                    int restyledRunStartOffset = start.GetOffsetToPosition(runShouldBeRestyled.ElementStart);
                    int restyledRunEndOffset = start.GetOffsetToPosition(runShouldBeRestyled.ElementEnd);

                    runShouldBeRestyled.Text = currentRun.Text + run.Text;

                    removedRuns.Add(runShouldBeRemoved);
                    var mergedRunData = new MergedRunData(mergedRunStartOffset, mergedRunEndOffset, restyledRunStartOffset, restyledRunEndOffset);
                    mergedRunsData.Add(mergedRunData);
                    // The removed run's span less its two element edges is its text length: a run
                    // holding "abc" spans 5 symbols and adds 3.
                    offset += mergedRunEndOffset - mergedRunStartOffset - 2;
                    currentRun = runShouldBeRestyled;
                }
                else
                {
                    currentRun = run;
                    currentBaselineAlignmentValue = run.BaselineAlignment;
                }
            }

            foreach (var run in removedRuns)
            {
                paragraph.Inlines.Remove(run);
            }

            IsNormalize = false;

            return mergedRunsData;
        }

        /// <summary>
        /// True when any two Runs that follow one another share a baseline alignment, the same
        /// condition under which NormalizeTextBoxRunViewModels merges runs; inlines that are not
        /// Runs are skipped, so they do not break a pair.
        /// </summary>
        public bool NeedMergeRuns()
        {
            if (!(Document is FlowDocument document)
                    || !(document.Blocks.FirstBlock is Paragraph paragraph)) { return false; }

            bool needMerge = false;

            BaselineAlignment? currentBaselineAlignmentValue = null;
            foreach (var run in paragraph.Inlines.OfType<Run>())
            {
                if (!needMerge && (currentBaselineAlignmentValue == run.BaselineAlignment))
                {
                    needMerge = true;
                }
                currentBaselineAlignmentValue = run.BaselineAlignment;
            }


            return needMerge;
        }

        public delegate DocumentStructureChangedArgs DocumentStructureChangedHandler(object sender, TextChangedEventArgs e);

        public delegate void TextValueChangedHandler(object sender, DocumentStructureChangedArgs e);
    }
}
