/*
 * Opens the printer properties dialog modally. Each call creates a fresh dialog and view model
 * through the factory delegates and attaches the view model to the dialog. The dialog is wrapped
 * in a notification titled with the printer properties label and handed to the interaction view
 * model.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using System;
    using Core;
    using Core.Interaction;
    using Core.ViewModels;
    using View;
    using static Core.ViewModels.WorkBenchViewModelBase;
    using ViewModel;

    #endregion

    public class EpsonPrintSettingsService : IEpsonPrintSettingsService
    {
        #region private members

        private readonly IInteractionViewModel _interactionViewModel;
        private readonly Func<IPrinterPropertiesDialog> _createPrinterPropertiesDialog;
        private readonly Func<IPrinterPropertiesDialogViewModel> _createPrinterPropertiesDialogViewModel;

        #endregion

        #region constructors

        public EpsonPrintSettingsService(IInteractionViewModel interactionViewModel,
            Func<IPrinterPropertiesDialog> createPrinterPropertiesDialog,
            Func<IPrinterPropertiesDialogViewModel> createPrinterPropertiesDialogViewModel)
        {
            this._interactionViewModel = interactionViewModel;
            this._createPrinterPropertiesDialog = createPrinterPropertiesDialog;
            this._createPrinterPropertiesDialogViewModel = createPrinterPropertiesDialogViewModel;
        }

        #endregion

        #region public methods

        public void OpenPrintSettings()
        {
            var printerPropertiesDialog = this._createPrinterPropertiesDialog.Invoke();
            // The view model is attached before the dialog is shown, so the dialog never opens
            // without one.
            printerPropertiesDialog.ViewModel = this._createPrinterPropertiesDialogViewModel.Invoke();
            var notification = new Core.Interaction.OpenModalDialogNotification(printerPropertiesDialog)
            {
                Title = Core.Properties.Resources.PrinterPropertiesLabel,
            };
            // The dialog result is discarded by the empty callback.
            this._interactionViewModel.ShowModalDialog(notification, (result) => {});
        }

        #endregion
    }
}
