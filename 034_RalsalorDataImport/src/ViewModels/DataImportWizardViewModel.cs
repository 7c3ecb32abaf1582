/*
 * Runs a multi-step import wizard. The connection view model's steps are generated into a linked
 * list, and a cursor node (ForwardMoveCondition) marks the current position. Back and Next move
 * the cursor one node at a time and pass each step the step it leaves. On the last node, Finish
 * builds an import-markers command and publishes it to run through undo/redo. A template can be
 * loaded, which jumps to the last step, or saved under a name, or unloaded, which restores the
 * default template captured at setup and returns to the first step. SetNavigatorViewModel must be
 * called before SetConnectionViewModel, because the latter reads the navigator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Events;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Views;
using Ralsalor.DataImport.Command;
using Ralsalor.DataImport.Events;
using Ralsalor.DataImport.Service;
using Ralsalor.DataImport.Service.UserDataImport;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using System.Windows;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.ViewModels
{
	public class DataImportWizardViewModel : BindableBase, IDataImportWizardViewModel, IModalDialogViewModel
	{
		/// <summary>
		/// Backing field for CurrentStepViewModel; in single-step view Save reads its rows
		/// directly.
		/// </summary>
		private IDataImportStepViewModel _dataImportStepViewModel;
		private readonly IEventAggregator _eventAggregator;
		private readonly Func<IImportMarkersCommand> _importMarkersCommandFunction;
		private readonly IDataImportManagementService _dataImportManagementService;
		private readonly IUserDataImportTemplateService _userDataImportTemplateService;
		private readonly IDataImportStepsGenerator _dataImportStepsGenerator;
		private readonly IDataImportTemplateChangeService _dataImportTemplateChangeService;
		private readonly IUserDataImportTemplateFactory _userDataImportTemplateFactory;
		private readonly DelegateCommand _backCommand;
		private readonly DelegateCommand _nextCommand;
		private readonly DelegateCommand _finishCommand;
		private readonly DelegateCommand _loadTemplateCommand;
		private readonly DelegateCommand _unloadTemplateCommand;
		private readonly DelegateCommand _saveTemplateCommand;
		private DelegateCommand _saveCommand;
		private DelegateCommand _cancelSaveCommand;
		private LinkedList<IDataImportStepViewModel> _steps;
		/// <summary>
		/// Guards the cursor node; both navigation and the CanExecute checks that inspect the
		/// cursor take it.
		/// </summary>
		private readonly object _sync;
		private INavigatorViewModelCore _navigatorViewModelCore;
		private IConnectionViewModel _connectionViewModel;
		/// <summary>
		/// Template captured from the first step in SetConnectionViewModel; UnloadTemplate
		/// reapplies it.
		/// </summary>
		private IUserDataImportTemplate _defaultTemplate;
		/// <summary>
		/// Result of the last connection-settings check in UpdateConnectionViewModel;
		/// IsOpenDataSource needs it before finishing is allowed.
		/// </summary>
		private bool _isMarkerDataValid;
		/// <summary>
		/// Marker template handed to the import command; it starts empty and is replaced on every
		/// load and unload.
		/// </summary>
		private string _markerTemplateContent;
		private bool _isSaveTemplateVisible;
		/// <summary>
		/// True after SetConnectionViewModel and after an unload, false after a load or a save;
		/// UnloadTemplate returns at once while it is true.
		/// </summary>
		private bool _isTemplateLoaded;
		private string _templateName;
		private string _loadedTemplateName;
		/// <summary>
		/// Cursor into Steps: its Value is the step on screen, and its Next and Previous decide
		/// which buttons are shown and enabled.
		/// </summary>
		private LinkedListNode<IDataImportStepViewModel> _forwardMoveCondition;
		private readonly Guid _id;

		public DelegateCommand BackCommand => _backCommand;

		public DelegateCommand NextCommand => _nextCommand;

		public DelegateCommand FinishCommand => _finishCommand;

		public DelegateCommand LoadTemplateCommand => _loadTemplateCommand;

		public DelegateCommand UnloadTemplateCommand => _unloadTemplateCommand;

		public DelegateCommand SaveTemplateCommand => _saveTemplateCommand;


		public DelegateCommand SaveCommand
		{
			get => _saveCommand;
			set => _saveCommand = value;
		}

		public DelegateCommand CancelSaveCommand
		{
			get => _cancelSaveCommand;
			set => _cancelSaveCommand = value;
		}

		/// <summary>
		/// Visible on the last node, or when there is no cursor yet. With steps A, B and C, the
		/// cursor on C gives Visible and on A or B gives Collapsed; NextVisibility is always the
		/// opposite.
		/// </summary>
		public Visibility FinishVisibility
		{
			get
			{
				lock (_sync)
				{
					return ForwardMoveCondition?.Next == null
						? Visibility.Visible
						: Visibility.Collapsed;
				}
			}
		}

		public Visibility NextVisibility
		{
			get
			{
				lock (_sync)
				{
					return ForwardMoveCondition?.Next == null
						? Visibility.Collapsed
						: Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Hides the current step, if one is set, when the dialog closes.
		/// </summary>
		public void OnCloseWizard()
		{
			if (CurrentStepViewModel != null)
			{
				CurrentStepViewModel.IsVisible = false;
			}
		}

		public LinkedList<IDataImportStepViewModel> Steps
		{
			get => _steps;
			private set => _steps = value;
		}

		public DataImportWizardViewModel(
			IEventAggregator eventAggregator,
			Func<IImportMarkersCommand> importMarkersCommandFunction,
			IDataImportManagementService dataImportManagementService,
			IUserDataImportTemplateService userDataImportTemplateService,
			IDataImportStepsGenerator dataImportStepsGenerator,
			IDataImportTemplateChangeService dataImportTemplateChangeService,
			IUserDataImportTemplateFactory userDataImportTemplateFactory
			)
		{
			// Per-instance id, exposed through Id.
			_id = Guid.NewGuid();
			_eventAggregator = eventAggregator;
			_importMarkersCommandFunction = importMarkersCommandFunction;
			_dataImportManagementService = dataImportManagementService;
			_userDataImportTemplateService = userDataImportTemplateService;
			_dataImportStepsGenerator = dataImportStepsGenerator;
			_dataImportTemplateChangeService = dataImportTemplateChangeService;
			_userDataImportTemplateFactory = userDataImportTemplateFactory;
			Steps = new LinkedList<IDataImportStepViewModel>();
			_markerTemplateContent = string.Empty;
			_sync = new object();
			_backCommand = new DelegateCommand(MoveBack, CanMoveBack);
			_nextCommand = new DelegateCommand(MoveNext, CanMoveNext);
			_finishCommand = new DelegateCommand(Save, CanFinishImport);
			_saveTemplateCommand = new DelegateCommand(SaveTemplate, CanSaveTemplate);
			_loadTemplateCommand = new DelegateCommand(LoadTemplate, CanLoadTemplate);
			_unloadTemplateCommand = new DelegateCommand(UnloadTemplate, CanUnloadTemplate);
			// SaveCommand only opens the save-template panel, and it uses Finish's CanExecute, so
			// a template can be saved only when the import could be finished.
			_saveCommand = new DelegateCommand(Import, CanFinishImport);
			_cancelSaveCommand = new DelegateCommand(CancelSave);
			// Validation results only refresh command enablement, while connection changes
			// re-check the data and may unload a template.
			_eventAggregator.GetEvent<ValidationDoneEvent>()?.Subscribe(OnValidationDone);
			_eventAggregator.GetEvent<ConnectionSettingsUpdatedEvent>()?.Subscribe(UpdateConnection);
			TemplateName = string.Empty;
			LoadedTemplateName = string.Empty;
		}

		private void Import()
		{
			IsSaveTemplateVisible = true;
		}

		private void CancelSave()
		{
			IsSaveTemplateVisible = false;
		}

		private bool CanSaveTemplate()
		{
			// Saving needs both a finishable state and a non-empty name.
			return CanFinishImport() && !String.IsNullOrEmpty(TemplateName);
		}

		private bool CanLoadTemplate()
		{
			lock (_sync)
			{
				// Same rule as CanMoveNext: the cursor is not on the last step and the current
				// step has at least one row.
				return ForwardMoveCondition?.Next != null && CurrentStepViewModel != null && CurrentStepViewModel.Rows.Count > 0;
			}
		}

		private bool CanUnloadTemplate()
		{
			lock (_sync)
			{
				return !String.IsNullOrWhiteSpace(LoadedTemplateName);
			}
		}

		private void LoadTemplate()
		{
			// A null result from the load dialog leaves everything unchanged.
			var userDataImportTemplateInfo = _userDataImportTemplateService.OpenLoadDialog(CurrentStepViewModel, _navigatorViewModelCore);
			if (userDataImportTemplateInfo == null)
			{
				return;
			}
			// The template is applied to the current step, and its marker content is kept for the
			// import.
			_dataImportTemplateChangeService.Apply(userDataImportTemplateInfo.DataImportTemplate, userDataImportTemplateInfo.MarkerTemplateContent, CurrentStepViewModel);
			_markerTemplateContent = userDataImportTemplateInfo.MarkerTemplateContent;
			LoadedTemplateName = userDataImportTemplateInfo.Name;
			// Walks the cursor to the last node, passing each step the context of the step before
			// it; this changes which of Next and Finish is shown, hence the notifications that
			// follow.
			MoveNext(Steps.Last);
			RaisePropertyChanged(nameof(NextVisibility));
			RaisePropertyChanged(nameof(FinishVisibility));
			UpdateCommandsValidity();
			_isTemplateLoaded = false;
		}

		private void UnloadTemplate()
		{
			if (_isTemplateLoaded)
			{
				return;
			}

			// Restores the default template and its marker content, then clears the loaded name,
			// which also clears TemplateName through its setter.
			_dataImportTemplateChangeService.Apply(_defaultTemplate, _defaultTemplate.MarkerTemplateContent, CurrentStepViewModel);
			_markerTemplateContent = _defaultTemplate.MarkerTemplateContent;
			LoadedTemplateName = string.Empty;
			// Walks the cursor back to the first node.
			MoveBack(Steps.First);
			RaisePropertyChanged(nameof(NextVisibility));
			RaisePropertyChanged(nameof(FinishVisibility));
			UpdateCommandsValidity();
			_isTemplateLoaded = true;
		}

		private void SaveTemplate()
		{
			// Stores the current step's settings under TemplateName. The field is set directly and
			// only LoadedTemplateName is raised, because TemplateName already holds the same
			// value.
			_userDataImportTemplateService.Save(CurrentStepViewModel, TemplateName);
			IsSaveTemplateVisible = false;
			_loadedTemplateName = TemplateName;
			_isTemplateLoaded = false;
			RaisePropertyChanged(nameof(LoadedTemplateName));
			UpdateCommandsValidity();
		}

		private void UpdateConnection(bool isConnected)
		{
			UpdateConnectionViewModel();
			UpdateCommandsValidity();
			// When connected and a template name is loaded, the template is unloaded, subject to
			// the _isTemplateLoaded check in UnloadTemplate.
			if (!String.IsNullOrWhiteSpace(LoadedTemplateName) & isConnected)
			{
				UnloadTemplate();
			}
		}

		/// <summary>
		/// Acts only in single-step view, when the current step is an open-data-source step that
		/// already reports valid; every other case returns with no change.
		/// </summary>
		private void UpdateConnectionViewModel()
		{
			if (_connectionViewModel == null || !_connectionViewModel.IsSingleStepView)
			{
				return;
			}

			var viewModel = CurrentStepViewModel as IOpenDataSourceViewModel;
			if (viewModel == null)
			{
				return;
			}

			if (!viewModel.IsValid)
			{
				return;
			}

			// The rows are checked against the connection settings for the navigator's printer,
			// and that result becomes the step's validity; the data counts as consistent when
			// there is at least one row.
			_isMarkerDataValid = _dataImportManagementService.CheckValidation(
				_navigatorViewModelCore.PrinterId,
				CurrentStepViewModel.Rows.Cast<IDataRow>().ToList(),
				_connectionViewModel.Settings);

			viewModel.IsValid = _isMarkerDataValid;
			viewModel.IsDataConsistent = CurrentStepViewModel.Rows.Count > 0;
			UpdateCommandsValidity();
		}

		private void OnValidationDone(bool isDataImportValid)
		{
			UpdateCommandsValidity();
		}

		/// <summary>
		/// Picks the settings and rows by view mode. In single-step view they come from the
		/// connection view model and the current step. Otherwise the current step must be a
		/// marker-editing step, whose context is refreshed first. If neither case applies, nothing
		/// happens.
		/// </summary>
		private void Save()
		{
			var settingsValue = CurrentStepViewModel as IMarkerEditingViewModel;
			var isSingleStepView = _connectionViewModel.IsSingleStepView;

			if (settingsValue == null && !isSingleStepView)
			{
				return;
			}

			if (settingsValue != null)
			{
				settingsValue.UpdateContext();
			}

			var markerSettingsContext = isSingleStepView
				? _connectionViewModel.Settings
				: settingsValue.DataImportContext.Settings;

			var rows = isSingleStepView
				? _dataImportStepViewModel.Rows
				: settingsValue.Rows;

			// Each finish builds a new command from the factory, fills it in, and publishes it to
			// run through undo/redo.
			var command = _importMarkersCommandFunction();

			command.SetCommandParameters(_navigatorViewModelCore, markerSettingsContext, rows, isSingleStepView, _markerTemplateContent);

			_eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
		}

		private bool CanFinishImport()
		{
			lock (_sync)
			{
				// True only on the last node, when either the current marker-editing step is valid
				// or, in single-step view, the connection check passed and the open-data-source
				// step has rows.
				return ForwardMoveCondition?.Next == null && (IsMarkerEdit() || IsOpenDataSource());
			}
		}

		private bool IsMarkerEdit()
		{
			var viewModel = CurrentStepViewModel as IMarkerEditingViewModel;
			return viewModel != null && viewModel.IsValid;
		}

		private bool IsOpenDataSource()
		{
			// A missing connection view model counts as not single-step.
			var isSingleStepView = _connectionViewModel?.IsSingleStepView ?? false;
			var viewModel = CurrentStepViewModel as IOpenDataSourceViewModel;
			var isDataConsistent = viewModel != null && viewModel.IsDataConsistent;

			return isSingleStepView && _isMarkerDataValid && isDataConsistent;
		}

		private bool CanMoveNext()
		{
			lock (_sync)
			{
				return ForwardMoveCondition?.Next != null && CurrentStepViewModel != null && CurrentStepViewModel.Rows.Count > 0;
			}
		}

		private void MoveNext()
		{
			lock (_sync)
			{
				if (ForwardMoveCondition.Next == null)
				{
					return;
				}
				IsSaveTemplateVisible = false;
				MoveNext(ForwardMoveCondition.Next);
				// Next and Finish visibility changes only on arriving at the last node.
				if (ForwardMoveCondition.Next == null)
				{
					RaisePropertyChanged(nameof(NextVisibility));
					RaisePropertyChanged(nameof(FinishVisibility));
				}
				UpdateCommandsValidity();
			}
		}

		private void MoveBack()
		{
			lock (_sync)
			{
				if (ForwardMoveCondition.Previous == null)
				{
					return;
				}
				IsSaveTemplateVisible = false;
				MoveBack(ForwardMoveCondition.Previous);
				// After a back move the cursor always has a Next, so visibility is raised on every
				// back move.
				if (ForwardMoveCondition.Next != null)
				{
					RaisePropertyChanged(nameof(NextVisibility));
					RaisePropertyChanged(nameof(FinishVisibility));
				}
				UpdateCommandsValidity();
			}
		}

		private bool CanMoveBack()
		{
			lock (_sync)
			{
				return ForwardMoveCondition?.Previous != null;
			}
		}

		private LinkedListNode<IDataImportStepViewModel> ForwardMoveCondition
		{
			get => _forwardMoveCondition;
			set => _forwardMoveCondition = value;
		}

		public void SetConnectionViewModel(IConnectionViewModel connectionViewModel)
		{
			_connectionViewModel = connectionViewModel;
			// Steps are built from the connection and the navigator's printer, media and marker
			// orientation, so SetNavigatorViewModel has to come first.
			Steps = _dataImportStepsGenerator.GenerateSteps(
				connectionViewModel,
				_navigatorViewModelCore.PrinterId,
				_navigatorViewModelCore.DocumentMedia,
				_navigatorViewModelCore.DocumentSettings.MarkerOrientation);
			ForwardMoveCondition = Steps.First;
			CurrentStepViewModel = ForwardMoveCondition.Value;
			UpdateConnectionViewModel();
			// The default template is taken from the first step after it has been validated, so
			// that unloading can return to this state.
			_defaultTemplate = _userDataImportTemplateFactory.CreateFor(CurrentStepViewModel, string.Empty);
			_isTemplateLoaded = true;
		}

		public void SetNavigatorViewModel(INavigatorViewModelCore navigatorViewModel)
		{
			_navigatorViewModelCore = navigatorViewModel;
		}

		public IDataImportStepViewModel CurrentStepViewModel
		{
			get => _dataImportStepViewModel;
			set
			{
				// Setting the same step again raises no change notification.
				if (Equals(value, _dataImportStepViewModel))
				{
					return;
				}

				_dataImportStepViewModel = value;
				RaisePropertyChanged(nameof(CurrentStepViewModel));
			}
		}

		public bool IsSaveTemplateVisible
		{
			get => _isSaveTemplateVisible;
			set
			{
				_isSaveTemplateVisible = value;
				RaisePropertyChanged(nameof(IsSaveTemplateVisible));
				UpdateCommandsValidity();
			}
		}

		public string TemplateName
		{
			get => _templateName;
			set
			{
				_templateName = value;
				RaisePropertyChanged(nameof(TemplateName));
				UpdateCommandsValidity();
			}
		}

		public string LoadedTemplateName
		{
			get => _loadedTemplateName;
			set
			{
				_loadedTemplateName = value;
				// A loaded template's name also becomes the name proposed for saving.
				_templateName = _loadedTemplateName;
				RaisePropertyChanged(nameof(TemplateName));
				RaisePropertyChanged(nameof(LoadedTemplateName));
			}
		}

		/// <summary>
		/// Re-evaluates every command's CanExecute; called after any change that moves the cursor,
		/// alters validity or edits a name.
		/// </summary>
		private void UpdateCommandsValidity()
		{
			BackCommand.RaiseCanExecuteChanged();
			NextCommand.RaiseCanExecuteChanged();
			FinishCommand.RaiseCanExecuteChanged();
			LoadTemplateCommand.RaiseCanExecuteChanged();
			SaveTemplateCommand.RaiseCanExecuteChanged();
			SaveCommand.RaiseCanExecuteChanged();
			CancelSaveCommand.RaiseCanExecuteChanged();
			UnloadTemplateCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Advances one node per pass until the cursor reaches node or the list ends, and each new
		/// step gets the step just left through SetContext. From A toward C, B gets A and then C
		/// gets B; a node that is not ahead of the cursor runs it to the last node.
		/// </summary>
		private void MoveNext(LinkedListNode<IDataImportStepViewModel> node)
		{
			while (node != ForwardMoveCondition)
			{
				if (ForwardMoveCondition?.Next == null)
				{
					break;
				}

				CurrentStepViewModel = ForwardMoveCondition.Next.Value;
				CurrentStepViewModel.SetContext(ForwardMoveCondition.Value);
				ForwardMoveCondition = ForwardMoveCondition.Next;
			}
		}

		/// <summary>
		/// Mirror of the forward walk: from C to A, B gets C and then A gets B.
		/// </summary>
		private void MoveBack(LinkedListNode<IDataImportStepViewModel> node)
		{
			while (node != ForwardMoveCondition)
			{
				if (ForwardMoveCondition?.Previous == null)
				{
					break;
				}

				CurrentStepViewModel = ForwardMoveCondition.Previous.Value;
				CurrentStepViewModel.SetContext(ForwardMoveCondition.Value);
				ForwardMoveCondition = ForwardMoveCondition.Previous;
			}
		}


		public Guid Id => _id;
	}
}
