/*
 * Trigger action for a Prism interaction request whose context is a CancelableConfirmation. It
 * passes that confirmation to a dialog function, which blocks until the user closes it, and then
 * runs the request's callback. The parameterless constructor uses a modal
 * CancellableConfirmationWindow owned by the main window; the other constructor takes any dialog
 * function.
 */
using System;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace Ralsalor.Core.Interaction
{
    [CLSCompliant(false)]
    public class OpenConfirmWindowAction : System.Windows.Interactivity.TriggerAction<System.Windows.FrameworkElement>
    {
        private readonly Action<CancelableConfirmation> _showDialog;

        public OpenConfirmWindowAction() : this(OpenModalDialog)
        {
        }

        public OpenConfirmWindowAction(Action<CancelableConfirmation> showDialog)
        {
            _showDialog = showDialog;
        }

        protected override void Invoke(object parameter)
        {
            var notification = parameter as InteractionRequestedEventArgs;
            var confirmationNotification = notification?.Context as CancelableConfirmation;
            // Any other parameter or context type is ignored and the callback is never run.
            if (notification == null || confirmationNotification == null)
            {
                return;
            }

            _showDialog(confirmationNotification);
            // Runs only after the dialog function returns, so the requester sees the confirmation
            // as the window left it.
            notification.Callback();
        }

        private static void OpenModalDialog(CancelableConfirmation cancelableConfirmation)
        {
            if (cancelableConfirmation == null)
            {
                throw new InvalidOperationException("cancelableConfirmation is null");
            }

            var mainWnd = System.Windows.Application.Current.MainWindow;
            // Size is capped at the main window's size less 50, with floors of 200 high and 300
            // wide; e.g. a 700-high main window gives 650. Without a main window the caps are 600
            // and 800.
            var modalWindow = new CancellableConfirmationWindow(cancelableConfirmation)
            {
                MaxHeight = Math.Max(200, (mainWnd?.Height - 50) ?? 600),
                MaxWidth = Math.Max(300, (mainWnd?.Width - 50) ?? 800),
                Owner = mainWnd
            };
            
            // Blocks until the window closes.
            modalWindow.ShowDialog();
        }
    }
}
