/*
 * Opens the variable sequence editor as a modal dialog. SetSequence creates a fresh view model
 * from its factory and initialises it with the caller's data. It then creates the view, binds it
 * to that view model, and raises the shared modal-dialog interaction request with a titled
 * notification. Each call builds a new view and view model pair, so no editor state carries over
 * between openings.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Views;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.GridReliant.Properties;
using Ralsalor.Printing.GridReliant.View;
using Ralsalor.Printing.GridReliant.ViewModel;

namespace Ralsalor.Printing.GridReliant.Services
{
    [CLSCompliant(false)]
    public class VariableSequenceComposerService : IVariableSequenceComposerService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly Func<IEditVariableSequenceDialogView> _createVariableSequenceDialog;
        private readonly Func<IEditVariableSequenceViewModel> _createVariableSequenceDialogViewModel;


        public VariableSequenceComposerService(IInteractionViewModel interactionViewModel,
            Func<IEditVariableSequenceDialogView> createVariableSequenceDialog,
            Func<IEditVariableSequenceViewModel> createVariableSequenceDialogViewModel)
        {
            _interactionViewModel = interactionViewModel;
            _createVariableSequenceDialog = createVariableSequenceDialog;
            _createVariableSequenceDialogViewModel = createVariableSequenceDialogViewModel;
        }

        public void SetSequence(IMarkerListWithSettings markerListWithSettings, IList<IComponentSettings> components, ILayoutGridButtonViewModel selectedCell, 
            decimal mediaHeight, int area, IVariableSequenceSettings settings)
        {
            var viewModel = _createVariableSequenceDialogViewModel();
            // Init runs before the view gets its DataContext, so the view binds to an already
            // populated view model.
            viewModel.Init(markerListWithSettings, components, selectedCell, mediaHeight, area, settings);
            var view = _createVariableSequenceDialog();
            view.ViewModel = viewModel;
            var notification = new OpenModalDialogNotification(view)
            {
                Title = Properties.Resources.EditVariableSequenceDialogTitle
            };

            _interactionViewModel
                .OpenModalDialogInteractionRequest
                .Raise(notification);
        }
    }
}
