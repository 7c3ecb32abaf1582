/*
 * Turns focus, selection and navigator events into three UI commands for the marker editor:
 * inserting one character into the focused text box, inserting generated sequences into the
 * focused editable grid, and opening the advanced sequence dialog. The constructor subscribes to
 * focus, navigator-created and document-selected events through the Prism event aggregator. The
 * handlers store the current text box, grid and navigator view models in fields and raise
 * CanExecuteChanged so that bound controls re-query. The focus handler and most command callbacks
 * read and replace the focused view model fields under a private lock object.
 */
using System;
using System.ComponentModel;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.ViewModels;
using Ralsalor.NavigatorPane.Views;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
using IComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentVariableDataSource;

namespace Ralsalor.NavigatorPane.Service
{
    [CLSCompliant(false)]
    public class MarkerPartService : IMarkerPartService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly Func<IAddSequenceCommand> _createAddSequenceCommand;
        /// <summary>
        /// Shared by OnFocusChanged and the AddSymbol and AddSequence callbacks, so that a focus
        /// switch does not replace the focused view models while a command is checking or using
        /// them.
        /// </summary>
        private readonly object _locker;
        /// <summary>
        /// Set only by OnFocusChanged. These fields are null whenever the focused component is not
        /// of the matching type.
        /// </summary>
        private ITextBoxComponentViewModel _textBoxComponentViewModel;
        private IEditableGridComponentViewModel _editableGridComponentViewModel;
        private INavigatorViewModelCore _navigatorViewModel;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly Func<IAdvancedSequenceDialogView> _createAdvancedSequenceDialogView;
        private readonly Func<IAdvancedSequenceViewModel> _createAdvancedSequenceDialogViewModel;

        private readonly IStandardStringOperationService _standardStringOperationService;

        public MarkerPartService(
            IEventAggregator eventAggregator,
            Func<IAddSequenceCommand> createAddSequenceCommand,
            IInteractionViewModel interactionViewModel,
            Func<IAdvancedSequenceDialogView> createAdvancedSequenceDialogView,
            Func<IAdvancedSequenceViewModel> createAdvancedSequenceDialogViewModel,
            IStandardStringOperationService standardStringOperationService)
        {
            _eventAggregator = eventAggregator;
            _createAddSequenceCommand = createAddSequenceCommand;
            _interactionViewModel = interactionViewModel;
            _createAdvancedSequenceDialogView = createAdvancedSequenceDialogView;
            _createAdvancedSequenceDialogViewModel = createAdvancedSequenceDialogViewModel;
            _standardStringOperationService = standardStringOperationService;
            _locker = new object();


            eventAggregator.GetEvent<FocusChangedEvent>()?.Subscribe(OnFocusChanged);
            AddSymbol = new StructDelegateCommand<char>(OnAddSymbolExecute, OnAddSymbolCanExecute);
            AddSequence = new DelegateCommand<ISequenceRequest>(OnAddSequenceExecute, OnAddSequenceCanExecute);
            AdvancedSequenceCommand = new DelegateCommand(OnAdvancedSequence, OnCanAdvancedSequence);
            _eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()?.Subscribe(OnNavigatorViewModelChanged);
            _eventAggregator.GetEvent<SelectedMarkingDocumentEvent>()?.Subscribe(OnSelectedMarkingDocumentEvent);
        }

        /// <summary>
        /// Switching documents is treated as losing focus. Passing null detaches the grid handler,
        /// clears both focused targets and refreshes AddSymbol and AddSequence.
        /// </summary>
        private void OnSelectedMarkingDocumentEvent(IMarkingDocument e)
        {
            OnFocusChanged(null);
        }

        /// <summary>
        /// Stays disabled until a NavigatorViewModelCreatedEvent has delivered a non-null navigator
        /// view model.
        /// </summary>
        private bool OnCanAdvancedSequence()
        {
            return _navigatorViewModel != null;
        }

        private void OnAdvancedSequence()
        {
            // A fresh view and view model are built from the factories on every call. The view
            // model is initialised with the current navigator before it is attached to the view.
            var view = _createAdvancedSequenceDialogView();
            var viewModel = _createAdvancedSequenceDialogViewModel();
            viewModel.Init(_navigatorViewModel);
            view.ViewModel = viewModel;

            var notification = new OpenModalDialogNotification(view)
            {
                Title = Properties.Resources.EditAdvancedSequenceDialogTitle,
                WindowStartupLocation = System.Windows.WindowStartupLocation.Manual
            };

            _interactionViewModel.ShowModalDialog(notification, e =>
            {
            });
        }

        private void OnNavigatorViewModelChanged(INavigatorViewModelCore e)
        {
            _navigatorViewModel = e;
            // Re-queries AdvancedSequenceCommand so the dialog becomes available or unavailable as
            // soon as the navigator arrives or is cleared.
            AdvancedSequenceCommand.RaiseCanExecuteChanged();
        }

        private void OnAddSequenceExecute(ISequenceRequest e)
        {
            lock (_locker)
            {
                if (e == null)
                {
                    return;
                }

                // The command is not run here. It is configured with the navigator and the
                // generated sequences, then published on RunUndoRedoCommandEvent for its
                // subscriber to execute.
                var command = _createAddSequenceCommand();
                command.SetCommandParameters(_navigatorViewModel, e.GenerateSequences());
                _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
            }
        }

        private bool OnAddSequenceCanExecute(ISequenceRequest e)
        {
            lock (_locker)
            {
                // Needs four things: a focused editable grid, a grid data source that is not a
                // variable data source, a selection that is empty or single-line, and a request
                // that is either null or yields at least one sequence. GenerateSequences is
                // therefore evaluated here and again on execute.
                return _editableGridComponentViewModel != null && !IsAnyProperySelectedInVariableDataSources(_editableGridComponentViewModel.Settings) && IsMultiSelectionsSingleLine() &&
                       (e == null || e.GenerateSequences().Count != 0);
            }
        }

        private bool IsMultiSelectionsSingleLine()
        {
            // An empty selection passes. Otherwise the selected range must map to exactly one
            // inline content entry, so a range returning two entries disables AddSequence.
            return  _editableGridComponentViewModel.Selection.Length == 0
                    || _editableGridComponentViewModel.Model.GetInlineContentFor(_editableGridComponentViewModel.Selection.Start, _editableGridComponentViewModel.Selection.Length).Count == 1;
        }

        private void OnAddSymbolExecute(char? e)
        {
            lock (_locker)
            {
                if (e == null)
                {
                    return;
                }

                // The nullable character is turned into a one-character string and pasted into the
                // focused text box through the string operation service.
                _standardStringOperationService.PasteText(_textBoxComponentViewModel, e.ToString());
            }
        }

        private void OnFocusChanged(IComponentViewModel e)
        {
            lock (_locker)
            {
                // The previous grid's PropertyChanged handler is removed before the field is
                // replaced, so selection changes in a grid that lost focus no longer refresh
                // AddSequence.
                if (_editableGridComponentViewModel != null)
                {
                    _editableGridComponentViewModel.PropertyChanged -= OnEditableGridComponentViewModelChanged;
                }

                _editableGridComponentViewModel = e as IEditableGridComponentViewModel;
                if (_editableGridComponentViewModel != null)
                {
                    _editableGridComponentViewModel.PropertyChanged += OnEditableGridComponentViewModelChanged;
                }

                // A component of neither type leaves both fields null, which disables both
                // commands.
                _textBoxComponentViewModel = e as ITextBoxComponentViewModel;
                AddSymbol.RaiseCanExecuteChanged();
                AddSequence.RaiseCanExecuteChanged();
            }
        }

        private void OnEditableGridComponentViewModelChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Selection changes trigger a re-query, because the single-line check in
            // OnAddSequenceCanExecute reads the grid selection.
            if (e.PropertyName == nameof(IEditableGridComponentViewModel.Selection))
            {
                AddSequence.RaiseCanExecuteChanged();
            }
        }

        private bool OnAddSymbolCanExecute(char? e)
        {
            lock (_locker)
            {
                // Requires a focused text box and, like AddSequence, refuses when the grid
                // settings point at a variable data source.
                return _textBoxComponentViewModel != null && !IsAnyProperySelectedInVariableDataSources(_editableGridComponentViewModel.Settings);
            }
        }

        private static bool IsAnyProperySelectedInVariableDataSources(IComponentSettings settings)
        {
            if (settings == null)
            {
                return false;
            }

            // True only for settings that carry a data source whose type is a variable data
            // source. Null settings, or settings without a data source, give false.
            return settings is IComponentDataSourceSettings componentDataSourceSettings && componentDataSourceSettings.DataSource is IComponentVariableDataSource;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public StructDelegateCommand<char> AddSymbol { get; }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public DelegateCommand<ISequenceRequest> AddSequence { get; }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public DelegateCommand AdvancedSequenceCommand { get; }
    }
}
