/*
 * Opens the modal dialog that edits a variable sequence. On each call it gets a new view model and
 * a new view from the injected factories. It initialises the view model with the marker list,
 * component settings, selected grid cell, media height, area and current sequence settings, then
 * binds it to the view. It then raises the shell's modal dialog request with the localised dialog
 * title.
 */
using Ralsalor.Core.Extensions;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.MkSeriesDevices.View;
using Ralsalor.Printing.MkSeriesDevices.ViewModel;
using Ralsalor.Printing.MkSeriesDevices.Properties;
using System;
using System.Collections.Generic;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    [CLSCompliant(false)]
    public class VariableSequenceComposerService : IVariableSequenceComposerService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly Func<IEditVariableSequenceDialogView> _createVariableSequenceDialog;
        /// <summary>
        /// Held as a factory so that every call starts from a freshly constructed view model
        /// instead of one still carrying the previous sequence.
        /// </summary>
        private readonly Func<IEditVariableSequenceViewModel> _createVariableSequenceDialogViewModel;

        public VariableSequenceComposerService(IInteractionViewModel interactionViewModel,
            Func<IEditVariableSequenceDialogView> createVariableSequenceDialog,
            Func<IEditVariableSequenceViewModel> createVariableSequenceDialogViewModel)
        {
            _interactionViewModel = interactionViewModel;
            _createVariableSequenceDialog = createVariableSequenceDialog;
            _createVariableSequenceDialogViewModel = createVariableSequenceDialogViewModel;
        }

        /// <summary>
        /// Returns nothing; results travel back through the objects handed to Init, such as the
        /// settings and component list.
        /// </summary>
        public void SetSequence(IMarkerListWithSettings markerListWithSettings, IList<IComponentSettings> components, ILayoutGridButtonViewModel selectedCell, decimal mediaHeight, int area, IVariableSequenceSettings settings)
        {
            var viewModel = _createVariableSequenceDialogViewModel();

            // The view model is initialised before the view exists, so bindings made when
            // ViewModel is assigned see complete data.
            viewModel.Init(markerListWithSettings, components, selectedCell, mediaHeight, area, settings);

            var dialog = _createVariableSequenceDialog();

            dialog.ViewModel = viewModel;

            var interactionRequest = new OpenModalDialogNotification(dialog)
                                         {
                                             Title = Resources.EditVariableSequenceDialogTitle
                                         };

            // The modal request is the only link to the UI layer here.
            _interactionViewModel.OpenModalDialogInteractionRequest.Raise(interactionRequest);
        }
    }
}
