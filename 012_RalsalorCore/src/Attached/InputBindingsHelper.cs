/*
 * Attached property that replaces a UIElement's input bindings with key bindings built from a
 * collection of command view models. Each item's command, key and modifiers become one
 * InputBinding with a KeyGesture.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Attached
{
    public static class InputBindingsHelper
    {
        public static readonly DependencyProperty InputBindingsSourceProperty =
            DependencyProperty.RegisterAttached("InputBindingsSource", typeof(IEnumerable),
                typeof(InputBindingsHelper), new UIPropertyMetadata(null, InputBindingsSourceChanged));

        public static IEnumerable GetInputBindingsSource(DependencyObject obj)
        {
            return (IEnumerable)obj.GetValue(InputBindingsSourceProperty);
        }

        public static void SetInputBindingsSource(DependencyObject obj, IEnumerable value)
        {
            obj.SetValue(InputBindingsSourceProperty, value);
        }

        private static void InputBindingsSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Setting the property on anything that is not a UIElement throws here instead of
            // being ignored.
            if (!(obj is UIElement element))
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture, "Object of type '{0}' does not support InputBindings",
                    obj.GetType()));

            // Clearing first makes each new value replace the old bindings rather than add to
            // them, and a null value leaves none. This also removes bindings that did not come
            // from this property.
            element.InputBindings.Clear();

            if (e.NewValue == null)
                return;

            // Cast throws if an item is not an ICommandBindingViewModel, and bindings added before
            // that item remain. Changes inside the same collection instance are not watched; only
            // assigning the property rebuilds the bindings.
            foreach (var commandBinding in ((IEnumerable)e.NewValue).Cast<ICommandBindingViewModel>())
            {
                element.InputBindings.Add(new InputBinding(commandBinding.Command,
                    new KeyGesture(commandBinding.Key, commandBinding.Modifiers)));
            }
        }
    }
}
