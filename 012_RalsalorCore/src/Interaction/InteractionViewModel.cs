/*
 * Opens folder, file, confirmation, modal and browser interactions, and turns exceptions published
 * on ReportExceptionEvent into error dialogs. Confirmation and modal requests are packed into
 * Prism DialogParameters under fixed keys and shown through the dialog service, inside the
 * dispatcher wrapper, by registered dialog and window name. The result handler copies outcome
 * flags back onto the notification object, and the caller's callback receives that same object.
 * Exception reports, warnings and browser failures all reuse ShowConfirmationDialog and so appear
 * in the same confirmation window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Ralsalor.Core.Events;
using Ralsalor.Core.Properties;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Norbeza.Database.Core;

namespace Ralsalor.Core.Interaction
{
    #pragma warning disable 3008, 3009
    [System.CLSCompliant(false)]
    public class InteractionViewModel : BindableBase, IInteractionViewModel
    {
        private readonly IDialogService _dialogService;
        private readonly IDispatcherWrapper _dispatcherWrapper;

        public InteractionViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IDispatcherWrapper dispatcherWrapper, IClipboardWrapper clipboardWrapper)
        {
            _dialogService = dialogService;
            _dispatcherWrapper = dispatcherWrapper;
            this.Clipboard = clipboardWrapper;
            this.EventAggregator = eventAggregator;

            // The handler runs on the UI thread, so OnException can open dialogs directly. The
            // null-conditional skips subscribing if GetEvent yields null.
            this.EventAggregator
                .GetEvent<ReportExceptionEvent>()?
                .Subscribe(this.OnException, ThreadOption.UIThread);
        }

        private void OnException(Exception exception)
        {
            //translate message:
            string message;
            // FileNotFoundException derives from IOException, so it must be tested first or it
            // would get the generic read-error text.
            if (exception is FileNotFoundException)
            {
                message = Resources.FileNotFound;
            }
            else if (exception is IOException)
            {
                message = Resources.UnableToReadFile;
            }
            else if (exception is RollbackException)
            {
                //these exceptions should not be reported
                return;
            }
            else
            {
                message = Resources.UnknownError;
            }

            // Only content and an error icon are set; Buttons keeps its default,
            // MessageBoxButton.OK.
            var notification = new CancelableConfirmation
            {
                Content = message,
                Icon = MessageBoxImage.Hand
            };
            this.ShowConfirmationDialog(notification);
        }

        public IEventAggregator EventAggregator { get; }
        public IClipboardWrapper Clipboard { get; }

        public string ShowFolderDialog(string path)
        {
            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = path };
            // Any result other than OK returns the incoming path unchanged, so cancelling keeps
            // the previous selection.
            if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return path;
            }

            return folderBrowserDialog.SelectedPath;
        }

        public void ShowFileDialog(SelectFileNotification notification,
            Action<SelectFileNotification> callback)
        {
            FileDialog fileDialog;
            // True selects a save dialog. Only the save dialog receives the title and a preset
            // file name; the open dialog gets neither.
            if (notification.OpenSaveDialog)
            {
                fileDialog = new SaveFileDialog
                {
                    Title = notification.Title
                };

                if (!string.IsNullOrWhiteSpace(notification.FileName))
                {
                    fileDialog.FileName = notification.FileName;
                }
            }
            else
            {
                fileDialog = new OpenFileDialog();
            }

            fileDialog.Filter = notification.Filter;
            if (!string.IsNullOrWhiteSpace(notification.InitialDirectory))
            {
                fileDialog.InitialDirectory = notification.InitialDirectory;
            }

            // FileName is copied back whatever the outcome, so Result is what tells the callback
            // whether a name was chosen. The callback may be null.
            notification.Result = fileDialog.ShowDialog();
            notification.FileName = fileDialog.FileName;
            callback?.Invoke(notification);
        }


        public void ShowConfirmationDialog(CancelableConfirmation notification)
        {
            // Passes an empty callback so the two-argument overload runs with nothing to notify.
            this.ShowConfirmationDialog(notification, (_) => { });
        }

        public void ShowWarningDialog(string title, string content)
        {
            // OK button with the Exclamation icon, which the dialog view model shows as
            // warning.png.
            var confirmation = new CancelableConfirmation
            {
                Title = title,
                Content = content,
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Exclamation
            };
            this.ShowConfirmationDialog(confirmation);
        }

        public void ShowConfirmationDialog(CancelableConfirmation notification, Action<CancelableConfirmation> callback)
        {
            // These keys must match the names
            // CancellableConfirmationWindowViewModel.OnDialogOpened reads.
            var parameters = new DialogParameters
            {
                {"content", notification.Content},
                {"title", notification.Title},
                {"buttons", notification.Buttons},
                {"icon", notification.Icon},
            };

            // Shows the ConfirmationDialog view in the CancellableConfirmationWindow window. The
            // result handler copies canceled and confirmed back, and each reads as false when its
            // key is absent; e.g. Cancel gives Canceled true and Confirmed false.
            _dispatcherWrapper.Invoke(() =>
            {
                _dialogService.ShowDialog(
                    "ConfirmationDialog",
                    parameters,
                    (dialogResult) =>
                    {
                        notification.Canceled = dialogResult.Parameters.GetValue<bool>("canceled");
                        notification.Confirmed = dialogResult.Parameters.GetValue<bool>("confirmed");
                    },
                    "CancellableConfirmationWindow");
            });

            // The callback gets the same notification object after the dispatcher call returns.
            callback?.Invoke(notification);
        }

        public void ShowModalDialog(OpenModalDialogNotification notification, Action<OpenModalDialogNotification> callback)
        {
            // These keys match those ModalDialogViewModel.OnDialogOpened reads; the modal result
            // carries only "confirmed".
            var parameters = new DialogParameters
            {
                {"content", notification.Content},
                {"leftOffset", notification.LeftOffset},
                {"topOffset", notification.TopOffset},
                {"title", notification.Title},
                {"startupLocation", notification.WindowStartupLocation},
                {"view", notification.ModalDialogView},
            };

            _dispatcherWrapper.Invoke(() =>
            {
                this._dialogService.ShowDialog(
                    "ModalDialog",
                    parameters,
                    (dialogResult) => notification.Confirmed = dialogResult.Parameters.GetValue<bool>("confirmed"), "ModalDialogWindow");
            });

            callback?.Invoke(notification);
        }

        /// <summary>
        /// A Win32Exception, raised when the system cannot start the URL, becomes an error dialog;
        /// other exceptions propagate.
        /// </summary>
        public void ShowBrowser(string url, string possibleErrorMessage, bool showUrl = true)
        {
            try
            {
                Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // The ?? binds only to the false branch. With showUrl the text is the message, a
                // newline and the URL, and a null message concatenates as empty. Without showUrl,
                // a null message becomes an empty string.
                var notification = new CancelableConfirmation
                {
                    Buttons = MessageBoxButton.OK,
                    Icon = MessageBoxImage.Hand,
                    Content = showUrl ? possibleErrorMessage + Environment.NewLine + url : possibleErrorMessage ?? ""
                };
                this.ShowConfirmationDialog(notification);
            }
        }
    }
    #pragma warning restore 3008, 3009
}
