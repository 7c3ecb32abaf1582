/*
 * Renders a TextBlock's text with every asterisk drawn as its own red run and the text between
 * asterisks as plain runs, rebuilding the inlines on each change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Ralsalor.Core.Attached
{
    public static class TextBlockRequiredHelper
    {
        public static readonly DependencyProperty FormattedRequiredTextProperty =
            DependencyProperty.RegisterAttached(
                "FormattedRequiredText",
                typeof(string),
                typeof(TextBlockRequiredHelper),
                new PropertyMetadata(null, OnFormattedTextChanged)
            );

        public static void SetFormattedRequiredText(TextBlock element, string value)
        {
            element.SetValue(FormattedRequiredTextProperty, value);
        }

        public static string GetFormattedRequiredText(TextBlock element)
        {
            return (string)element.GetValue(FormattedRequiredTextProperty);
        }

        private static void OnFormattedTextChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // A null value or a target that is not a TextBlock returns before clearing, leaving
            // the old content. An empty string clears the inlines and adds nothing.
            if (!(d is TextBlock textBlock) || !(e.NewValue is string text))
                return;

            textBlock.Inlines.Clear();

            var lastIndex = 0;

            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '*')
                {
                    // Empty runs are skipped. Name*: gives Name, a red asterisk and a colon, and
                    // two adjacent asterisks give two red runs with nothing between them.
                    if (i > lastIndex)
                    {
                        textBlock.Inlines.Add(new Run(text.Substring(lastIndex, i - lastIndex)));
                    }

                    textBlock.Inlines.Add(new Run("*")
                    {
                        Foreground = Brushes.Red,
                    });

                    lastIndex = i + 1;
                }
            }

            // Adds the tail after the last asterisk; with no asterisk at all, the whole text
            // becomes one run.
            if (lastIndex < text.Length)
            {
                textBlock.Inlines.Add(new Run(text.Substring(lastIndex)));
            }
        }
    }

}
