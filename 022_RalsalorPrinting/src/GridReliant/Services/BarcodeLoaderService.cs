/*
 * Opens the modal dialog for editing barcode parameters. Each call builds a new dialog view model
 * through its factory and initialises it with the grid context and current settings. It then
 * attaches the view model to a new view and shows that view through the interaction view model
 * under a localised title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using JetBrains.Annotations;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.View;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.Services
{
	[CLSCompliant(false)]
	public class BarcodeLoaderService : IBarcodeLoaderService
	{
		private readonly IInteractionViewModel _interactionViewModel;
		/// <summary>
		/// Both factories are called once per SetBarcodeParameters call, so no dialog state carries
		/// over from one edit to the next.
		/// </summary>
		private readonly Func<IEditBarcodeDialogViewModel> _createEditBarcodeDialogViewModel;
		private readonly Func<IEditBarcodeDialogView> _createEditBarcodeDialog;

		public BarcodeLoaderService([NotNull] IInteractionViewModel interactionViewModel, [NotNull] Func<IEditBarcodeDialogViewModel> createEditBarcodeDialogViewModel, [NotNull] Func<IEditBarcodeDialogView> createEditBarcodeDialog)
		{
			_interactionViewModel = interactionViewModel;
			_createEditBarcodeDialogViewModel = createEditBarcodeDialogViewModel;
			_createEditBarcodeDialog = createEditBarcodeDialog;
		}

		public void SetBarcodeParameters(IList<IComponentSettings> componentSettings, decimal mediaHeight, Size maxSizes, Orientation orientation, GridPosition gridPosition, IBarcodeSettings currentSettings)
		{
			IEditBarcodeDialogViewModel viewModel = _createEditBarcodeDialogViewModel();
			// Init runs before the view receives the view model, so the view is only ever given an
			// initialised one.
			viewModel.Init(componentSettings, mediaHeight, maxSizes, orientation, gridPosition, currentSettings);

			IEditBarcodeDialogView view = _createEditBarcodeDialog();
			view.ViewModel = viewModel;

		    var openModalDialogNotification = new OpenModalDialogNotification(view)
            {
                Title = Properties.Resources.EditBarcodeDialogTitle
		    };

			// The completion callback ignores its argument, and this method reports nothing about
			// the dialog's outcome.
			_interactionViewModel.ShowModalDialog(openModalDialogNotification, e => { });
		}
	}
}
