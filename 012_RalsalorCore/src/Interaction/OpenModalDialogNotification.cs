/*
 * Request to show a view in the modal dialog. The view is fixed at construction and placement
 * defaults to CenterOwner. The offsets apply only for Manual placement, and Confirmed receives the
 * dialog's result.
 */
using System.Windows;

namespace Ralsalor.Core.Interaction
{
#pragma warning disable 3009

    [System.CLSCompliant(false)]
    public class OpenModalDialogNotification : Notification
    {
        public OpenModalDialogNotification(IModalDialogView modalDialogView)
        {
            this.ModalDialogView = modalDialogView;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public IModalDialogView ModalDialogView { get; private set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }

        public double TopOffset { get; set; }

        public double LeftOffset { get; set; }

        public bool Confirmed { get; set; }
    }

#pragma warning restore 3009
}
