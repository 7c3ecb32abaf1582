/*
 * Two attached properties move focus to an element when set to true and are set back to false when
 * that element loses focus, so a binding can set true again later and cause a new change. Both
 * callbacks act only on IFocusableComponent elements, hook the matching lost-focus event, and
 * queue the focus call on the element's dispatcher at Render priority.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ralsalor.NavigatorPane.Helpers
{
    public class FocusableComponentHelper : DependencyObject
    {
        public static readonly DependencyProperty IsFocusedProperty =
                            DependencyProperty.RegisterAttached("IsFocused", typeof(bool?), typeof(DependencyObject), new UIPropertyMetadata(null, OnIsFocusedPropertyChanged));


        public static bool? GetIsFocused(DependencyObject element)
        {
            return (bool?)element.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject element, bool? value)
        {
            element.SetValue(IsFocusedProperty, value);
        }

        public static readonly DependencyProperty IsKeyboardFocusedProperty =
                                DependencyProperty.RegisterAttached("IsKeyboardFocused", typeof(bool?), typeof(DependencyObject), new UIPropertyMetadata(null, OnIsKeyboardFocusedPropertyChanged));

        public static bool? GetIsKeyboardFocused(DependencyObject element)
        {
            return (bool?)element.GetValue(IsKeyboardFocusedProperty);
        }

        public static void SetIsKeyboardFocused(DependencyObject element, bool? value)
        {
            element.SetValue(IsKeyboardFocusedProperty, value);
        }


        private static void OnIsFocusedPropertyChanged(DependencyObject e, DependencyPropertyChangedEventArgs args)
        {
            // Any other element type is ignored: no handler is attached and no focus is moved.
            if (!(e is IFocusableComponent component))
            {
                return;
            }

            // The handler is attached when the previous value is null, as on the first set from
            // the null default, so the reset to false below can take place.
            if (args.OldValue == null)
            {
                component.LostFocus += LostFocus;
            }

            if (args.NewValue == null)
            {
                return;
            }

            // A false value only records state and moves no focus.
            if ((bool)args.NewValue)
            {
                e.Dispatcher.BeginInvoke(new Action(() => component.Focus()), DispatcherPriority.Render);
            }
        }

        private static void OnIsKeyboardFocusedPropertyChanged(DependencyObject e, DependencyPropertyChangedEventArgs args)
        {
            if (!(e is IFocusableComponent component))
            {
                return;
            }

            if (args.OldValue == null)
            {
                component.LostKeyboardFocus += LostKeyboardFocus;
            }

            if (args.NewValue == null)
            {
                return;
            }

            if ((bool)args.NewValue)
            {
                // Keyboard focus is requested only if the element is an IInputElement; otherwise
                // the queued action does nothing.
                e.Dispatcher.BeginInvoke(new Action(() => { _ = e as IInputElement is { } ? Keyboard.Focus((IInputElement)e) : null; }), DispatcherPriority.Render);
            }
        }

        /// <summary>
        /// Writing false here means a later true differs from the stored value, so the change
        /// callback runs again and refocuses.
        /// </summary>
        private static void LostKeyboardFocus(object e, KeyboardFocusChangedEventArgs args)
        {
            ((DependencyObject)e).SetValue(IsKeyboardFocusedProperty, false);
        }

        private static void LostFocus(object sender, RoutedEventArgs e)
        {
            ((DependencyObject)sender).SetValue(IsFocusedProperty, false);
        }
    }
}
