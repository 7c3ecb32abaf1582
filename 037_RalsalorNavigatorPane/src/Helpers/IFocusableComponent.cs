/*
 * Abstracts an element that can take focus, exposing the focus call and its focus-change events.
 * The members match those of a WPF UIElement, so such an element can implement the interface
 * directly.
 */
using System.Windows;

namespace Ralsalor.NavigatorPane.Helpers
{
    public interface IFocusableComponent
    {
        bool Focus();
        event RoutedEventHandler GotFocus;
        event RoutedEventHandler LostFocus;
        event System.Windows.Input.KeyboardFocusChangedEventHandler GotKeyboardFocus;
        event System.Windows.Input.KeyboardFocusChangedEventHandler LostKeyboardFocus;
    }
}
