/*
 * Attached CursorIndex and Selection properties mirror a text-box component's caret and selection
 * as two-way bindable integers, measured from the start of the first inline of its first
 * paragraph. Writing either property moves the caret or the selection in the box. The first cursor
 * write also hooks the box's SelectionChanged, which writes the box's state back into both
 * properties. Unloaded and Loaded handlers unhook and rehook that listener. Indexes are
 * flow-document symbol offsets, so element boundaries between inlines count as well as characters.
 */
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Markers.Components.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Ralsalor.NavigatorPane.Helpers
{
    public class TextBoxComponentHelper : DependencyObject
    {
        /// <summary>
        /// int.MaxValue is the unset value for both properties: the callbacks ignore it, and the
        /// cursor callback treats a change away from it as the first write.
        /// </summary>
        public static readonly DependencyProperty CursorIndexProperty = DependencyProperty.RegisterAttached(
           "CursorIndex",
           typeof(Int32),
           typeof(TextBoxComponentHelper),
           new FrameworkPropertyMetadata(
               int.MaxValue,
               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
               CursorIndexPropertyChanged));

        public static readonly DependencyProperty SelectionProperty = DependencyProperty.RegisterAttached(
           "Selection",
           typeof(Selection),
           typeof(TextBoxComponentHelper),
           new FrameworkPropertyMetadata(
               new Selection(int.MaxValue, int.MaxValue),
               FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
               OperandSelectPropertyChanged));

        public static int GetCursorIndex(DependencyObject obj)
        {
            return (Int32)obj.GetValue(CursorIndexProperty);
        }

        public static void SetCursorIndex(DependencyObject obj, int value)
        {
            obj.SetValue(CursorIndexProperty, value);
        }

        public static Selection GetSelection(DependencyObject obj)
        {
            return (Selection)obj.GetValue(SelectionProperty);
        }

        public static void SetSelection(DependencyObject obj, Selection value)
        {
            obj.SetValue(SelectionProperty, value);
        }

        private static void OperandSelectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ITextBoxComponent textBox && textBox.Document?.Blocks.FirstBlock is Paragraph paragraph)
            {
                if (!(e.NewValue is Selection selection))
                {
                    return;
                }

                // If either part is still at the unset value, no selection has been set and the
                // box is left alone.
                if (selection.Start == int.MaxValue || selection.Length == int.MaxValue)
                {
                    return;
                }

                var documentStart = textBox.Document.ContentStart;
                // startOffset is the distance from the document start to the first inline's text,
                // for example 2 for a paragraph holding one run, since the paragraph start and the
                // run start each count as one symbol.
                int startOffset = documentStart.GetOffsetToPosition(paragraph.Inlines.FirstInline.ContentStart);
                var start = documentStart.GetPositionAtOffset(selection.Start + startOffset, LogicalDirection.Forward);
                var end = documentStart.GetPositionAtOffset(selection.Start + selection.Length + startOffset);

                // A null position means the offset lies beyond the document. An unchanged
                // selection is skipped so that a value written back by the selection handler does
                // not reselect.
                if (start == null || end == null || (textBox.SelectionStart.CompareTo(start) == 0 && textBox.SelectionEnd.CompareTo(end) == 0))
                {
                    return;
                }

                textBox.Select(start, end);
            }
        }

        private static void CursorIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ITextBoxComponent textBox && textBox.Document?.Blocks.FirstBlock is Paragraph paragraph)
            {
                // The selection and unload handlers are attached when the value first leaves its
                // default.
                if ((int)e.OldValue == int.MaxValue)
                {
                    textBox.SelectionChanged += TextBox_SelectionChanged;
                    textBox.Unloaded += TextBox_Unloaded;
                }

                var documentStart = textBox.Document.ContentStart;
                int startOffset = documentStart.GetOffsetToPosition(paragraph.Inlines.FirstInline.ContentStart);
                int caretIndex = documentStart.GetOffsetToPosition(textBox.CaretPosition);

                // Returning when the caret is already at the index stops the value written back by
                // the selection handler from moving the caret again.
                if ((int)e.NewValue + startOffset == caretIndex)
                {
                    return;
                }

                if ((int)e.NewValue < 0 || (int)e.NewValue == int.MaxValue)
                {
                    return;
                }

                var start = documentStart.GetPositionAtOffset((int)e.NewValue + startOffset, LogicalDirection.Backward);

                textBox.CaretPosition = start ?? documentStart.DocumentEnd;
            }
        }

        private static void TextBox_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is ITextBoxComponent textBox))
            {
                return;
            }

            textBox.SelectionChanged -= TextBox_SelectionChanged;
            textBox.Unloaded -= TextBox_Unloaded;

            // Loaded is removed before it is added, so repeated unloads leave a single handler,
            // which reattaches the listeners if the element loads again.
            if (sender is FrameworkElement element)
            {
                element.Loaded -= TextBox_Loaded;
                element.Loaded += TextBox_Loaded;
            }
        }

        private static void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement element)
            {
                // The handler removes itself so it runs once, and the remove-then-add pairs below
                // keep each listener attached only once.
                element.Loaded -= TextBox_Loaded;
            }

            if (!(sender is ITextBoxComponent textBox))
            {
                return;
            }

            textBox.SelectionChanged -= TextBox_SelectionChanged;
            textBox.SelectionChanged += TextBox_SelectionChanged;
            textBox.Unloaded -= TextBox_Unloaded;
            textBox.Unloaded += TextBox_Unloaded;
        }

        private static void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (!(sender is ITextBoxComponent textBox) ||
                !textBox.IsLoaded ||
                !(textBox.Document.Blocks.FirstBlock is Paragraph paragraph))
            {
                return;
            }

            var documentStart = textBox.Document.ContentStart;
            int startOffset = documentStart.GetOffsetToPosition(paragraph.Inlines.FirstInline.ContentStart);
            // endOffset is the paragraph's text length in symbols: with startOffset 2 and one run
            // holding "hello", the last inline ends at 7, which gives 5.
            int endOffset = documentStart.GetOffsetToPosition(paragraph.Inlines.LastInline.ContentEnd) - startOffset;

            int caretIndex = documentStart.GetOffsetToPosition(textBox.CaretPosition);
            int selectionStart = documentStart.GetOffsetToPosition(textBox.SelectionStart);
            int selectionEnd = documentStart.GetOffsetToPosition(textBox.SelectionEnd);

            // The caret is clamped to the range 0 to endOffset, so in that example a caret at
            // offset 5 becomes index 3.
            var cursorIndex = Math.Min(Math.Max(0, caretIndex - startOffset), endOffset);
            var start = Math.Max(0, selectionStart - startOffset);
            var end = Math.Min(selectionEnd - startOffset, endOffset);

            // A selection that runs past the paragraph text is cut back to the last inline's end,
            // and nothing is written this time.
            if ((selectionEnd - startOffset) > endOffset)
            {
                textBox.Select(textBox.SelectionStart, paragraph.Inlines.LastInline.ContentEnd);
                return;
            }

            var selection = new Selection(start, end - start);

            DependencyObject dependencyObject = (DependencyObject)sender;
            // Selection is written before the cursor. Each write reaches the matching changed
            // callback, which finds the box already in that state and returns.
            SetSelection(dependencyObject, selection);
            SetCursorIndex(dependencyObject, cursorIndex);
        }
    }
}
