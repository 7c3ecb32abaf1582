/*
 * Decides which license message to show and drives the activation flow. The constructor turns the
 * supplied code and expiry into fixed values, so every later check uses the day count taken at
 * construction time. ShowActivationMessage picks a no-license, expired or reminder prompt and
 * routes it through a private overload that closes the splash screen first. Confirming a
 * no-license or expired prompt opens the activation dialog, and confirming that dialog leads to
 * the restart notice.
 */
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.License;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels.RegistrationDialog;
using Ralsalor.Ribbon.Views;
using System;
using System.Globalization;
using System.Windows;

namespace Ralsalor.Ribbon.Services
{
    public class LicenseBackstageService : ILicenseBackstageService
    {
        #region Private fields

        private readonly IInteractionViewModel interactionViewModel;

        private readonly IDefaultSettingsWrapper defaultSettingsWrapper;

        private readonly Func<IRegisterLicenseDialog> registerLicenseDialog;

        private readonly string activationCodeShort;

        private readonly string activationCodeLong;

        /// <summary>
        /// Null means no expiry was given, which the constructor detects as DateTime.MinValue.
        /// </summary>
        private readonly DateTime? expiryDate;

        private readonly int daysLeft;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseBackstageService" /> class.
        /// </summary>
        /// <param name="interactionViewModel"></param>
        /// <param name="registerLicenseDialog"></param>
        /// <param name="defaultSettingsWrapper"></param>
        /// <param name="act"></param>
        /// <param name="exp"></param>
        public LicenseBackstageService(
            IInteractionViewModel interactionViewModel,
            Func<IRegisterLicenseDialog> registerLicenseDialog,
            IDefaultSettingsWrapper defaultSettingsWrapper,
            char[] act,
            DateTime exp)
        {
            this.interactionViewModel = interactionViewModel;
            this.registerLicenseDialog = registerLicenseDialog;
            this.defaultSettingsWrapper = defaultSettingsWrapper;

            string secInString = new string(act);

            // The full code is kept here while the display copy below is cut down: a 50-character
            // code is shown as its first 44 characters followed by "...", but this field keeps all
            // 50.
            this.activationCodeLong = secInString;

            // Short key is displayed in the dialog window
            this.activationCodeShort = secInString.Length <= 44 ? secInString : secInString.Substring(0, 44) + "...";

            // Check license expiry date
            this.expiryDate = exp == DateTime.MinValue ? (DateTime?)null : exp;

            // Whole days remaining, rounded up so that a partial day counts as one: an expiry 36
            // hours ahead gives 1.5 days and so 2. A missing or past expiry gives 0, which
            // ShowActivationMessage treats as unlicensed or expired; the value is fixed here and
            // not refreshed later.
            this.daysLeft = this.ExpiryDate != null && this.ExpiryDate.Value > DateTime.Now
                ? (int)Math.Ceiling((this.ExpiryDate.Value - DateTime.Now).TotalDays)
                : 0;
        }

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public string ActivationCodeShort => this.activationCodeShort;

        /// <inheritdoc />
        public string ActivationCodeLong => this.activationCodeLong;

        /// <inheritdoc />
        public DateTime? ExpiryDate => this.expiryDate;

        /// <inheritdoc />
        public int DaysLeft => this.daysLeft;

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public void ShowActivationMessage(RegistrationInfo registrationInfo)
        {
            CancelableConfirmation confirmation;

            // A zero day count with no activation code means nothing was activated; a zero count
            // with a code falls to the expired branch below.
            if (this.DaysLeft == 0 && string.IsNullOrEmpty(this.ActivationCodeShort))
            {
                confirmation = new CancelableConfirmation
                {
                    Title = Resources.NoLicensePopupTitle,
                    Buttons = MessageBoxButton.OKCancel,
                    Icon = MessageBoxImage.Exclamation,
                    Content = Resources.NoLicensePopupContent
                };

                this.ShowActivationMessage(confirmation, registrationInfo);
            }
            else if (this.DaysLeft == 0)
            {
                confirmation = new CancelableConfirmation
                {
                    Title = Resources.ExpiredLicensePopupTitle,
                    Buttons = MessageBoxButton.OKCancel,
                    Icon = MessageBoxImage.Exclamation,
                    Content = Resources.ExpiredLicensePopupContent
                };
                
                this.ShowActivationMessage(confirmation, registrationInfo);
            }
            else if (this.DaysLeft <= 15 || this.DaysLeft <= this.defaultSettingsWrapper.LicenseReminder)
            {
                // The prompt appears within 15 days even when the stored reminder is lower, but
                // the stored value only shrinks once the count reaches it. Example: with
                // LicenseReminder 30 and 20 days left, it becomes 15 and is saved; on a later call
                // with 20 days left neither test holds and no reminder shows.
                if (this.DaysLeft <= this.defaultSettingsWrapper.LicenseReminder)
                {
                    // Reminder threshold reached, halve it for the next reminder
                    this.defaultSettingsWrapper.LicenseReminder /= 2;
                    this.defaultSettingsWrapper.Save();
                }

                // Show reminder message
                confirmation = new CancelableConfirmation()
                {
                    Title = Resources.ReminderLicensePopupTitle,
                    Buttons = MessageBoxButton.OK,
                    Icon = MessageBoxImage.Exclamation,
                    Content = string.Format(CultureInfo.CurrentUICulture, Resources.ReminderLicensePopupContent, this.DaysLeft)
                };

                this.ShowActivationMessage(confirmation, registrationInfo);
            }
        }

        private void ShowActivationMessage(CancelableConfirmation confirmation, RegistrationInfo registrationInfo)
        {
            // Every prompt from ShowActivationMessage passes through here, so the splash screen is
            // closed before any of them is shown.
            this.interactionViewModel.EventAggregator.GetEvent<CloseSplashScreenEvent>().Publish();
            this.interactionViewModel.ShowConfirmationDialog(confirmation);

            // Only the no-license and expired prompts can lead to the activation dialog, since a
            // reminder needs a positive day count; their OK/Cancel buttons let the user decline.
            if (confirmation.Confirmed && this.DaysLeft == 0)
            {
                this.OpenActivationDialog(registrationInfo);
            }
        }

        /// <inheritdoc />
        public void OpenActivationDialog(RegistrationInfo registrationInfo)
        {
            // A fresh dialog comes from the factory on each call; if its view model is not an
            // IRegisterLicenseDialogViewModel, the method returns without showing anything.
            var dialog = this.registerLicenseDialog();
            if (!(dialog.ViewModel is IRegisterLicenseDialogViewModel vm))
            {
                return;
            }

            // The dialog receives the truncated display code, not ActivationCodeLong.
            vm.Initialize(
                this.ActivationCodeShort,
                registrationInfo);

            var notification = new OpenModalDialogNotification(dialog)
            {
                Title = Resources.ActivationPopupTitle,
                WindowStartupLocation = WindowStartupLocation.Manual
            };

            // The close callback ignores its argument and reads Confirmed from the captured
            // notification instead.
            this.interactionViewModel.ShowModalDialog(
                notification,
                n => this.DialogClosed(notification));
        }

        /// <inheritdoc />
        public void ShowLicenseRestartConfirmation()
        {
            var confirmation = new CancelableConfirmation()
            {
                Title = Resources.LicenseRestartConfirmationTitle,
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Asterisk,
                Content = Resources.LicenseRestartConfirmationContent
            };

            this.interactionViewModel.ShowConfirmationDialog(confirmation);
        }

        private void DialogClosed(OpenModalDialogNotification notification)
        {
            // Cancelling the activation dialog ends the flow with no further message; confirming
            // it is followed by the restart notice.
            if (!notification.Confirmed)
            {
                return;
            }

            // Confirm restart
            this.ShowLicenseRestartConfirmation();
        }

        #endregion
    }
}
