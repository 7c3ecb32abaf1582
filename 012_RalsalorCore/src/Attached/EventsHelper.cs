/*
 * Lets XAML stop two routed events from leaving the element that raises them. Setting
 * IsSelectionBubbling to false on a Selector, or IsCheckedBubbling to false on a RadRadioButton,
 * subscribes a shared static handler that marks SelectionChanged or Activate as handled. Setting
 * the property back to true unsubscribes that handler. Both properties default to true, so nothing
 * is attached until a false value is assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace Ralsalor.Core.Attached
{
    public static class EventsHelper
    {
        /// <summary>
        /// The change callback runs only when the value actually changes. Assigning false twice in
        /// a row therefore subscribes once, and a false, true, false sequence attaches, detaches
        /// and attaches again.
        /// </summary>
        public static readonly DependencyProperty IsSelectionBubblingProperty =
            DependencyProperty.RegisterAttached(
                "IsSelectionBubbling",
                typeof(bool),
                typeof(EventsHelper),
                new PropertyMetadata(true, OnSelectedItemChanged)
            );

        public static void SetIsSelectionBubbling(DependencyObject element, bool value)
        {
            element.SetValue(IsSelectionBubblingProperty, value);
        }

        public static bool GetIsSelectionBubbling(DependencyObject element)
        {
            return (bool)element.GetValue(IsSelectionBubblingProperty);
        }

        private static void OnSelectedItemChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // On any element other than a Selector the value is stored but has no effect.
            if (!(d is Selector selector))
                return;

            if (e.NewValue is bool && !(bool)e.NewValue)
            {
                selector.SelectionChanged += ControlOnSelectionChanged;
            }
            else
            {
                selector.SelectionChanged -= ControlOnSelectionChanged;
            }
        }

        private static void ControlOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // With Handled set, ancestors' ordinary SelectionChanged handlers no longer run for
            // this event.
            selectionChangedEventArgs.Handled = true;
        }

        public static readonly DependencyProperty IsCheckedBubblingProperty =
            DependencyProperty.RegisterAttached(
                "IsCheckedBubbling",
                typeof(bool),
                typeof(EventsHelper),
                new PropertyMetadata(true, OnIsCheckedChanged)
            );

        public static void SetIsCheckedBubbling(DependencyObject element, bool value)
        {
            element.SetValue(IsCheckedBubblingProperty, value);
        }

        public static bool GetIsCheckedBubbling(DependencyObject element)
        {
            return (bool)element.GetValue(IsCheckedBubblingProperty);
        }

        private static void OnIsCheckedChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Works like the selection case, but only for RadRadioButton and its Activate event.
            if (!(d is RadRadioButton radio))
                return;

            if (e.NewValue is bool && !(bool)e.NewValue)
            {
                radio.Activate += ControlOnActivateChanged;
            }
            else
            {
                radio.Activate -= ControlOnActivateChanged;
            }
        }

        private static void ControlOnActivateChanged(object sender, RoutedEventArgs checkedChangedEventArgs)
        {
            checkedChangedEventArgs.Handled = true;
        }
    }
}
