/*
 * Backs the confirmation dialog: Prism passes icon, buttons, content and title to OnDialogOpened,
 * the view binds to the exposed properties, and each button command closes the dialog by raising
 * RequestClose with a result. The result parameters are the contract the caller reads: Yes and Ok
 * add "confirmed" true, No adds "confirmed" false, and Cancel adds only "canceled" true.
 * CanCloseDialog always allows closing.
 */
using System;
using System.Globalization;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace Ralsalor.Core.Interaction
{
    [System.CLSCompliant(false)]
    public class CancellableConfirmationWindowViewModel : BindableBase, IDialogAware
    {
        private MessageBoxImage _icon;
        private MessageBoxButton _buttons;
        private string _content;
        private string _title;
        private bool _confirmed;
        private bool _canceled;

        public DelegateCommand YesCommand { get; }
        public DelegateCommand NoCommand { get; }
        public DelegateCommand OkCommand { get; }
        public DelegateCommand CancelCommand { get; }

        public CancellableConfirmationWindowViewModel()
        {
            // Yes and Ok share one handler, so both report the same confirmed result.
            this.YesCommand = new DelegateCommand(this.ExecuteYesOk);
            this.NoCommand = new DelegateCommand(this.ExecuteNo);
            this.OkCommand = new DelegateCommand(this.ExecuteYesOk);
            this.CancelCommand = new DelegateCommand(this.ExecuteCancel);
        }

        /// <summary>
        /// Leaves out the "confirmed" key, so a caller reading it gets that key's default value.
        /// </summary>
        private void ExecuteCancel()
        {
            var dialogResult = new DialogResult();
            dialogResult.Parameters.Add("canceled", true);
            RequestClose?.Invoke(dialogResult);
        }

        private void ExecuteNo()
        {
            var dialogResult = new DialogResult();
            dialogResult.Parameters.Add("confirmed", false);
            RequestClose?.Invoke(dialogResult);
        }

        private void ExecuteYesOk()
        {
            var dialogResult = new DialogResult();
            dialogResult.Parameters.Add("confirmed", true);
            RequestClose?.Invoke(dialogResult);
        }

        /// <summary>
        /// Maps the stored MessageBoxImage to an image pack URI. Hand, Exclamation, Question and
        /// Asterisk (which share values with Error, Warning and Information) each pick a file, and
        /// None or any other value yields an empty string rather than a URI. For example, Question
        /// gives the Dialog folder path ending in question.png.
        /// </summary>
        public string Icon
        {
            get
            {
                string iconName;
                switch (_icon)
                {
                    case MessageBoxImage.Hand:
                        iconName = "error.png";
                        break;
                    case MessageBoxImage.Exclamation:
                        iconName = "warning.png";
                        break;
                    case MessageBoxImage.Question:
                        iconName = "question.png";
                        break;
                    case MessageBoxImage.Asterisk:
                        iconName = "success.png";
                        break;
                    default:
                        return string.Empty;
                }

                return string.Format(CultureInfo.InvariantCulture, "{0}{1}", @"pack://application:,,,/Ralsalor.Resources;component/Images/Dialog/", iconName);
            }
        }

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
            //  nothing needs to done before closing the window
        }

        /// <summary>
        /// Reads the four keys by name. Icon is raised as changed because it is computed and has no
        /// setter to notify the view.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            _icon = parameters.GetValue<MessageBoxImage>("icon");
            _buttons = parameters.GetValue<MessageBoxButton>("buttons");
            _content = parameters.GetValue<string>("content");
            _title = parameters.GetValue<string>("title");
            this.RaisePropertyChanged(nameof(this.Icon));
        }

        public string Title => _title;

        public string Content => _content;

        public MessageBoxButton Buttons => _buttons;

        public bool Confirmed
        {
            get => _confirmed;
            set
            {
                _confirmed = value;
                this.RaisePropertyChanged(nameof(Confirmed));
            }
        }

        public bool Canceled
        {
            get => _canceled;
            set
            {
                _canceled = value;
                this.RaisePropertyChanged(nameof(Canceled));
            }
        }

        public event Action<IDialogResult> RequestClose;
    }
}
