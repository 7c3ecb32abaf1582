/*
 * Opens the modal barcode editing dialog. Each call asks the injected factories for a new view
 * model and a new view. It initialises the view model with the caller's layout data, attaches it
 * to the view, and raises the shell's modal dialog request with a localised title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Extensions;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Navigator;
using Ralsalor.Printing.MkSeriesDevices.View;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;
using Ralsalor.Printing.MkSeriesDevices.Properties;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    [CLSCompliant(false)]
    public class BarcodeLoaderService : IBarcodeLoaderService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        /// <summary>
        /// Factory delegates rather than instances, so each dialog opening gets its own view model
        /// and view with no state left from an earlier edit.
        /// </summary>
        private readonly Func<IEditBarcodeDialogViewModel> _createEditBarcodeDialogViewModel;
        private readonly Func<IEditBarcodeDialogView> _createEditBarcodeDialog;

        public BarcodeLoaderService(IInteractionViewModel interactionViewModel,
            Func<IEditBarcodeDialogViewModel> createEditBarcodeDialogViewModel,
            Func<IEditBarcodeDialogView> createEditBarcodeDialog)
        {
            _interactionViewModel = interactionViewModel;
            _createEditBarcodeDialogViewModel = createEditBarcodeDialogViewModel;
            _createEditBarcodeDialog = createEditBarcodeDialog;
        }

        /// <summary>
        /// Passes its arguments straight to the view model's Init. Any edits made in the dialog
        /// reach the caller only through the view model and the objects passed in, since this
        /// method returns nothing.
        /// </summary>
        public void SetBarcodeParameters(IList<IComponentSettings> componentSettings, decimal mediaHeight, Size maxSizes, Orientation orientation, GridPosition gridPosition, IBarcodeSettings currentSettings)
        {
            var viewModel = _createEditBarcodeDialogViewModel();

            // Init runs before the view is created and bound, so the view sees an already
            // populated view model when it attaches.
            viewModel.Init(componentSettings, mediaHeight, maxSizes, orientation, gridPosition, currentSettings);
            var dialog = _createEditBarcodeDialog();

            dialog.ViewModel = viewModel;

            var interactionRequest = new OpenModalDialogNotification(dialog)
                                         {
                                             Title = Resources.EditBarcodeDialogTitle
                                         };

            // Raising the request is how the interaction layer learns to show the dialog; nothing
            // here waits for a result.
            _interactionViewModel.OpenModalDialogInteractionRequest.Raise(interactionRequest);
        }
    }
}
