/*
 * Gathers what a view model needs to talk to the user: the event aggregator, the clipboard and the
 * dialogs. A folder dialog returns the chosen path directly. File, confirmation and modal dialogs
 * hand their notification object back through a callback, except for one confirmation overload
 * that takes no callback. A browser can be shown with an error message to use and a flag that
 * hides the address.
 */
using Prism.Events;
using Ralsalor.Core.Services;
using System;

namespace Ralsalor.Core.Interaction
{
    [CLSCompliant(false)]
    public interface IInteractionViewModel
    {
        IEventAggregator EventAggregator { get; }
        IClipboardWrapper Clipboard { get; }
        string ShowFolderDialog(string path);
        void ShowFileDialog(SelectFileNotification notification, Action<SelectFileNotification> callback);
        void ShowConfirmationDialog(CancelableConfirmation notification);
        void ShowWarningDialog(string title, string content);
        void ShowConfirmationDialog(CancelableConfirmation notification, Action<CancelableConfirmation> callback);
        void ShowModalDialog(OpenModalDialogNotification notification, Action<OpenModalDialogNotification> callback);
        void ShowBrowser(string url, string possibleErrorMessage, bool showUrl = true);
    }
}
