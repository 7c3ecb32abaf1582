/*
 * Attached bool property that moves keyboard focus to a Control: when its value changes to false,
 * the control's Focus call is queued on its dispatcher rather than run inside the property-change
 * callback.
 */
using System.Windows;

namespace Ralsalor.NavigatorPane.Helpers
{
    public static class FocusHelper
    {
        public static readonly DependencyProperty EnsureFocusProperty =
            DependencyProperty.RegisterAttached(
                "EnsureFocus",
                typeof(bool),
                typeof(FocusHelper), new PropertyMetadata(EnsureFocusPropertyChanged));

        private static void EnsureFocusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == false)
            {
                // Targets that are not Controls are ignored, and a change to true does nothing.
                var control = d as System.Windows.Controls.Control;
                control?.Dispatcher.BeginInvoke((System.Action)(() => control.Focus()));
            }
        }

        public static bool GetEnsureFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnsureFocusProperty);
        }

        public static void SetEnsureFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(EnsureFocusProperty, value);
        }
    }
}
