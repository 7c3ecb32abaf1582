/*
 * Drives the inverse-content command from cached state. Event subscriptions keep the latest
 * navigator view model, inversion settings and focused grid component, and each change re-queries
 * whether InverseCommand may run. Running it first checks the selected marker controllers through
 * the validation service and shows an error dialog naming the indicator when none passes.
 * Otherwise it builds one of two command types from the marker option, initializes it with the
 * cached state and publishes it rather than executing it. ShowSettingsDialogCommand opens a modal
 * dialog seeded with the last received settings.
 */
using System;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.Events;
using Ralsalor.NavigatorPane.Properties;
using Ralsalor.NavigatorPane.ViewModels;
using Ralsalor.NavigatorPane.Views;

namespace Ralsalor.NavigatorPane.Service
{
    public class MarkerContentInverseService : OperateOnMarkerServiceBase, IMarkerContentInverseService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Func<IInverseMarkerCommand> _createInverseMarkerCommand;
        private readonly Func<IAddInvertedMarkersCommand> _createAddInvertedMarkerCommand;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly Func<IMarkerInversionSettingsDialogView> _createMarkerInversionSettingsDialogView;
        private readonly Func<IMarkerInversionSettingsDialogViewModel> _createMarkerInversionSettingsDialogViewModel;
        private readonly IContentInversionMarkerControllerValidationService _contentInversionMarkerControllerValidationService;
        private INavigatorViewModel _navigatorViewModel;
        private IGridComponentViewModel _gridComponentViewModel;
        private InverseMarkerContentEventArgs _inverseMarkerContentEventArgs;
        private readonly DelegateCommand _inverseCommand;
        private readonly DelegateCommand _showSettingsDialogCommand;

        public MarkerContentInverseService(IEventAggregator eventAggregator,
            Func<IInverseMarkerCommand> createInverseMarkerCommand,
            Func<IAddInvertedMarkersCommand> createAddInvertedMarkerCommand,
            IInteractionViewModel interactionViewModel,
            Func<IMarkerInversionSettingsDialogView> createMarkerInversionSettingsDialogView,
            Func<IMarkerInversionSettingsDialogViewModel> createMarkerInversionSettingsDialogViewModel,
            IContentInversionMarkerControllerValidationService contentInversionMarkerControllerValidationService) : base(eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _createInverseMarkerCommand = createInverseMarkerCommand;
            _createAddInvertedMarkerCommand = createAddInvertedMarkerCommand;
            _interactionViewModel = interactionViewModel;
            _createMarkerInversionSettingsDialogView = createMarkerInversionSettingsDialogView;
            _createMarkerInversionSettingsDialogViewModel = createMarkerInversionSettingsDialogViewModel;
            _contentInversionMarkerControllerValidationService = contentInversionMarkerControllerValidationService;
            // A Prism DelegateCommand does not re-query on its own, so every handler that changes
            // an input of CanExecuteInverseCommand calls RaiseCanExecuteChanged.
            _inverseCommand = new DelegateCommand(ExecuteInverseCommand, CanExecuteInverseCommand);
            _showSettingsDialogCommand = new DelegateCommand(ShowMarkerInversionSettingsDialog);
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(NavigatorViewModelCreated);
            eventAggregator.GetEvent<InverseMarkerContentSettingsChangedEvent>()
                .Subscribe(InverseMarkerContentSettingsChangedSettingsChanged);
            eventAggregator.GetEvent<FocusChangedEvent>().Subscribe(FocusChangedReceived);
        }

        private void ShowMarkerInversionSettingsDialog()
        {
            var markerInversionSettingsDialogView = _createMarkerInversionSettingsDialogView();
            var markerInversionSettingsDialogViewModel = _createMarkerInversionSettingsDialogViewModel();
            // Before any settings event has arrived, the dialog view model keeps its own defaults.
            if (_inverseMarkerContentEventArgs != null)
            {
                markerInversionSettingsDialogViewModel.Occurrence = _inverseMarkerContentEventArgs.Occurrence;
                markerInversionSettingsDialogViewModel.Indicator = _inverseMarkerContentEventArgs.Indicator;
                markerInversionSettingsDialogViewModel.IndicatorOptions = _inverseMarkerContentEventArgs.InversionIndicatorOption;
                markerInversionSettingsDialogViewModel.MarkerOptions = _inverseMarkerContentEventArgs.InversionMarkerOption;
            }

            markerInversionSettingsDialogView.ViewModel = markerInversionSettingsDialogViewModel;
            var notification = new OpenModalDialogNotification(markerInversionSettingsDialogView)
            {
                Title = Resources.InversionMarkerContentSettingsTitle,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            // The result callback is empty, so nothing is read back from the dialog here.
            _interactionViewModel.ShowModalDialog(notification, e => { });
        }

        private void InverseMarkerContentSettingsChangedSettingsChanged(InverseMarkerContentEventArgs e)
        {
            // The latest settings feed the dialog seed, the enable check and the command built on
            // execute.
            _inverseMarkerContentEventArgs = e;
            _inverseCommand.RaiseCanExecuteChanged();
        }

        private void FocusChangedReceived(IGridComponentViewModel sender)
        {
            // Kept only to be handed to the command on execute; it stays null until a focus event
            // arrives.
            _gridComponentViewModel = sender;
            _inverseCommand.RaiseCanExecuteChanged();
        }

        private bool CanExecuteInverseCommand()
        {
            if (NavigatorViewModel == null)
            {
                return false;
            }

            // Without settings there is no indicator to validate against or pass to the command.
            if (_inverseMarkerContentEventArgs == null)
            {
                return false;
            }            

            // A null or empty selection disables the command, since the lifted comparison with
            // null is false.
            return _navigatorViewModel.SelectedMarkerControllers?.Count > 0;
        }

        /// <summary>
        /// The Aggregate seed is false and each step ORs in one controller's result, so the total
        /// is true when any controller passes; the non-short-circuit | still validates every
        /// controller. Results false, true, false give running values false, true, true.
        /// </summary>
        private bool ValidateSelectedMarkers(bool wasNotAbleToAnyValidate, IMarkerController markerController) => wasNotAbleToAnyValidate | _contentInversionMarkerControllerValidationService
            .ValidateForIndicator(markerController, _inverseMarkerContentEventArgs.Indicator,
                _inverseMarkerContentEventArgs.Occurrence);

        private void ExecuteInverseCommand()
        {
            // When no selected controller passes, the user sees an OK-only exclamation dialog and
            // no command is built.
            if (!NavigatorViewModel.SelectedMarkerControllers.Aggregate(false, ValidateSelectedMarkers))
            {
                var validationFailedNotification = new CancelableConfirmation
                {
                    Buttons = MessageBoxButton.OK,
                    Icon = MessageBoxImage.Exclamation,
                    Title = Resources.ErrorTitle,
                    Content = string.Format(
                        Resources
                            .InversionImpossibleWhenNoMatchFormat, _inverseMarkerContentEventArgs.Indicator)
                };
                _interactionViewModel.ShowConfirmationDialog(validationFailedNotification);
                return;
            }

            // None inverts through the inverse-marker command; any other marker option uses the
            // add-inverted-markers command, and both are handled through IInverseMarkerCommand.
            IInverseMarkerCommand command = _inverseMarkerContentEventArgs.InversionMarkerOption != InversionMarkerOptions.None
                ? _createAddInvertedMarkerCommand()
                : _createInverseMarkerCommand();

            command.Initialize(_navigatorViewModel, _gridComponentViewModel, _inverseMarkerContentEventArgs);

            // The command is only published here; whatever handles RunUndoRedoCommandEvent runs
            // it.
            _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }
            
        /// <summary>
        /// The as cast stores null when the created view model is not an INavigatorViewModel.
        /// </summary>
        private void NavigatorViewModelCreated(INavigatorViewModelCore navigatorViewModel) =>
            _navigatorViewModel = navigatorViewModel as INavigatorViewModel;

        public DelegateCommand InverseCommand => _inverseCommand;

        public DelegateCommand ShowSettingsDialogCommand => _showSettingsDialogCommand;

        /// <summary>
        /// A replaced navigator or a changed marker selection can change whether any marker is
        /// selected, so both hooks only re-query CanExecute.
        /// </summary>
        protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
        {
            _inverseCommand.RaiseCanExecuteChanged();
        }

        protected override void SelectedMarkerChanged()
        {
            _inverseCommand.RaiseCanExecuteChanged();
        }
    }
}
