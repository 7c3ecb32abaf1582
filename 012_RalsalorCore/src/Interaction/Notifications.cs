/*
 * Notification types for confirmation dialogs. The cancelable one adds buttons, an icon and a
 * Canceled flag that the dialog result fills in.
 */
using System.Windows;

namespace Ralsalor.Core.Interaction
{
    #pragma warning disable 3008, 3009
    [System.CLSCompliant(false)]
    public class CancelableConfirmation : Confirmation
    {
        public bool Canceled { get; set; }

        public MessageBoxButton Buttons { set; get; }

        public MessageBoxImage Icon { get; set; }
    }

    public class Confirmation : Notification
    {
        public bool Confirmed { get; set; }
    }
    #pragma warning restore 3008, 3009
}
