/*
 * Trigger action that shows a Win32 save or open file dialog for a Prism interaction request whose
 * context is a SelectFileNotification. It writes the dialog result and the file name back into
 * that notification and then runs the request's callback. An IOException raised while doing so is
 * published as a ReportExceptionEvent and the callback is skipped. Subclasses can pass their own
 * dialog function through the protected constructor.
 */
using System;
using System.IO;
using System.Windows.Interactivity;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using CommonServiceLocator;
using Microsoft.Win32;
using Ralsalor.Core.Annotations;
using Ralsalor.Core.Events;

namespace Ralsalor.Core.Interaction
{
    [CLSCompliant(false)]
    public class SelectFileAction : TriggerAction<System.Windows.FrameworkElement>
    {
        [NotNull]
        private readonly Action<SelectFileNotification> _showDialog;
        [NotNull]
        private readonly IEventAggregator _eventAggregator;

        public SelectFileAction() : this(ShowDialog, ServiceLocator.Current.GetInstance<IEventAggregator>())
        {
        }

        protected SelectFileAction(Action<SelectFileNotification> showDialog, [NotNull] IEventAggregator eventAggregator)
        {
            _showDialog = showDialog;
            _eventAggregator = eventAggregator;
        }

        protected override void Invoke(object parameter)
        {
            var notification = parameter as InteractionRequestedEventArgs;
            var selectFileNotification = notification?.Context as SelectFileNotification;
            // Any other parameter or context type is ignored and the callback is never run.
            if (notification == null || selectFileNotification == null)
            {
                return;
            }

            try
            {
                _showDialog(selectFileNotification);
                // Runs after the blocking dialog function returns, so the requester reads Result
                // and FileName already filled in.
                notification.Callback();
            }
            catch (IOException e)
            {
                _eventAggregator.GetEvent<ReportExceptionEvent>().Publish(e);
            }
        }

        private static void ShowDialog(SelectFileNotification fileNotification)
        {
            FileDialog dialog;
            // OpenSaveDialog true selects a save dialog; only that branch applies the
            // notification's title, so the open dialog keeps its default title.
            if (fileNotification.OpenSaveDialog)
            {
                dialog = new SaveFileDialog
                {
                    Title = fileNotification.Title,
                };
            }
            else
            {
                dialog = new OpenFileDialog();
            }

            dialog.Filter = fileNotification.Filter;
            // A null, empty or whitespace directory leaves the dialog's own default starting
            // folder in place.
            if (!string.IsNullOrWhiteSpace(fileNotification.InitialDirectory))
            {
                dialog.InitialDirectory = fileNotification.InitialDirectory;
            }
           
            // Result is ShowDialog's nullable bool; FileName is copied whatever the result, so
            // Result tells whether it is a real choice.
            fileNotification.Result = dialog.ShowDialog();
            fileNotification.FileName = dialog.FileName;
        }
    }
}
