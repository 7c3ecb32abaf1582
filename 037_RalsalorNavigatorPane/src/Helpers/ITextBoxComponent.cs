/*
 * Interface over a text box's caret, selection range and visibility, plus a WPF routed
 * SelectionChanged event.
 */
using System.Windows;

namespace Ralsalor.NavigatorPane.Helpers
{
    public interface ITextBoxComponent
    {
        int CaretIndex { get; set; }
        bool IsVisible { get; }
        event RoutedEventHandler SelectionChanged;
        int SelectionLength { get; set; }
        int SelectionStart { get; set; }
    }
}
