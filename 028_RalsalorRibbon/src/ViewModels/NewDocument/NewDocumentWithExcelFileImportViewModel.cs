/*
 * Runs a step-by-step wizard that builds a new document from an Excel import. The supplied step
 * view models are sorted by StepNumber into a linked list, and every step shares one import
 * context. When the user leaves a step, it writes its state into that context, and the step being
 * entered reloads from it. The Previous, Next and Finish visibility flags are set by list
 * position. Command availability is re-queried after each move and whenever a
 * RefreshExcelFileImportCommandsEvent is published. Finishing creates a temporary project, resets
 * the wizard and publishes the result as an opened in-memory project.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Core.Events;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.Models;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.Services;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    public class NewDocumentWithExcelFileImportViewModel : BindableBase, INewDocumentWithExcelFileImportViewModel
    {
        private readonly IExcelBasedProjectService _excelBasedProjectService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        /// <summary>
        /// Ordered chain of wizard steps. Navigation moves _currentStep along its Previous and Next
        /// links instead of using an index.
        /// </summary>
        private readonly LinkedList<INewDocumentWithExcelFileImportStepViewModel> _steps;
        private LinkedListNode<INewDocumentWithExcelFileImportStepViewModel> _currentStep;
        private bool _isChecked;
        /// <summary>
        /// Single context instance handed to every step in AddSteps, so data entered in one step is
        /// visible to later steps and to project creation.
        /// </summary>
        private readonly IExcelFileImportContext _excelFileImportContext;
        private bool _isGoToNextStepCommandVisible;
        private bool _isGoToPreviousStepCommandVisible;
        private bool _isCreateNewDocumentCommandVisible;
        private bool _isBusy;

        public IList<INewDocumentWithExcelFileImportStepViewModel> Steps { get; }

        /// <summary>
        /// At least one step must be supplied. Otherwise _steps.First is null, and Reset,
        /// navigation and the Can methods all dereference CurrentStep.
        /// </summary>
        public NewDocumentWithExcelFileImportViewModel(
            IEnumerable<INewDocumentWithExcelFileImportStepViewModel> documentWithExcelFileImportStepViewModels,
            IExcelBasedProjectService excelBasedProjectService,
            IEventAggregator eventAggregator,
            ITaskFactoryWrapper taskFactoryWrapper)
        {
            _excelBasedProjectService = excelBasedProjectService;
            _eventAggregator = eventAggregator;
            _taskFactoryWrapper = taskFactoryWrapper;
            _steps = new LinkedList<INewDocumentWithExcelFileImportStepViewModel>();
            _excelFileImportContext = new ExcelFileImportContext();
            CreateNewDocumentCommand = new DelegateCommand(CreateNewDocument, CanCreateNewDocument);
            AddSteps(documentWithExcelFileImportStepViewModels);
            // Snapshot of the linked list in step order, exposed for binding and used by
            // Initialize.
            Steps = _steps.ToList();
            CurrentStep = _steps.First;
            eventAggregator.GetEvent<RefreshExcelFileImportCommandsEvent>().Subscribe(RefreshCommands);
            GoToNextStepCommand = new DelegateCommand(GoToNextStep, CanGoToNextStep);
            GoToPreviousStepCommand = new DelegateCommand(GoToPreviousStep, CanGoToPreviousStep);
            // The wizard starts on the first step, so only Next is shown.
            SetRibbonsNavigationButtonsVisibility(false, true, false);
        }

        public string Title => Resources.ExcelImporterOptionButtonContent;

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        public string GraphicsPath => @"Resources/Drawings/Graphics/appbar.document.excel.2.draw.xaml";

        public DelegateCommand CreateNewDocumentCommand { get; }

        public void SetDefaultMarkerSetName()
        {
        }

        /// <summary>
        /// Finish is enabled only on the tail node and only while that step validates. For example,
        /// with steps 1, 2 and 3, being on step 3 with Validate true enables it.
        /// </summary>
        private bool CanCreateNewDocument()
        {
            return CurrentStep == _steps.Last && CurrentStep.Value.Validate();
        }

        /// <summary>
        /// The context is cleared before the steps are reset and before the first step reloads from
        /// it, so the first step shows the emptied state rather than stale values.
        /// </summary>
        public void Reset()
        {
            _excelFileImportContext.Reset();

            foreach (INewDocumentWithExcelFileImportStepViewModel step in _steps)
            {
                step.Reset();
            }

            // The current step is deactivated before jumping back to the head, so at most one step
            // stays active.
            CurrentStep.Value.IsActive = false;
            CurrentStep = _steps.First;
            CurrentStep.Value.IsActive = true;
            CurrentStep.Value.UpdateFromContext();

            SetRibbonsNavigationButtonsVisibility(false, true, false);
        }

        public NewDocumentOptionPriorities Priority => NewDocumentOptionPriorities.ExcelImport;

        /// <summary>
        /// Forwards the media list to each step in sorted order.
        /// </summary>
        public void Initialize(IList<IMedia> medias)
        {
            foreach (INewDocumentWithExcelFileImportStepViewModel step in Steps)
            {
                step.Initialize(medias);
            }
        }

        public LinkedListNode<INewDocumentWithExcelFileImportStepViewModel> CurrentStep
        {
            get => _currentStep;
            private set => SetProperty(ref _currentStep, value);
        }

        public DelegateCommand GoToPreviousStepCommand { get; }

        public DelegateCommand GoToNextStepCommand { get; }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        private void GoToPreviousStep()
        {
            // The current step's values are saved before the boundary check, so they survive even
            // when there is no earlier step to move to.
            CurrentStep.Value.UpdateContext();

            if (CurrentStep.Previous == null)
            {
                return;
            }

            CurrentStep.Value.IsActive = false;
            // The target step reloads from the context before it becomes current and active.
            CurrentStep.Previous.Value.UpdateFromContext();
            CurrentStep = CurrentStep.Previous;
            CurrentStep.Value.IsActive = true;

            // On the first step only Next is shown. Command state is refreshed in both
            // branches.
            if (CurrentStep.Previous == null)
            {
                SetRibbonsNavigationButtonsVisibility(false, true, false);
                RefreshCommands();
            }
            else
            {
                SetRibbonsNavigationButtonsVisibility(true, true, false);
                RefreshCommands();
            }
        }

        public bool IsGoToNextStepCommandVisible
        {
            get => _isGoToNextStepCommandVisible;
            set => SetProperty(ref _isGoToNextStepCommandVisible, value);
        }

        public bool IsGoToPreviousStepCommandVisible
        {
            get => _isGoToPreviousStepCommandVisible;
            set => SetProperty(ref _isGoToPreviousStepCommandVisible, value);
        }

        public bool IsCreateNewDocumentCommandVisible
        {
            get { return _isCreateNewDocumentCommandVisible; }
            set { SetProperty(ref _isCreateNewDocumentCommandVisible, value); }
        }

        /// <summary>
        /// Arguments go in Previous, Next, Finish order. For example, (true, false, true) hides
        /// Next and shows Previous and Finish.
        /// </summary>
        private void SetRibbonsNavigationButtonsVisibility(bool isPreviousVisible, bool isNextVisible,
            bool isFinishVisible)
        {
            IsCreateNewDocumentCommandVisible = isFinishVisible;
            IsGoToNextStepCommandVisible = isNextVisible;
            IsGoToPreviousStepCommandVisible = isPreviousVisible;
        }

        private void GoToNextStep()
        {
            // Saves the leaving step into the shared context first, so the next step's
            // UpdateFromContext sees it.
            CurrentStep.Value.UpdateContext();

            if (CurrentStep.Next == null)
            {
                return;
            }

            CurrentStep.Value.IsActive = false;
            CurrentStep.Next.Value.UpdateFromContext();
            CurrentStep = CurrentStep.Next;
            CurrentStep.Value.IsActive = true;

            // On the last step Next is swapped for Finish. Command state is refreshed in both
            // branches.
            if (CurrentStep.Next == null)
            {
                SetRibbonsNavigationButtonsVisibility(true, false, true);
                RefreshCommands();
            }
            else
            {
                SetRibbonsNavigationButtonsVisibility(true, true, false);
                RefreshCommands();
            }
        }

        private bool CanGoToPreviousStep()
        {
            // Going back needs no validation. Only moving forward or finishing checks Validate.
            return CurrentStep.Previous != null;
        }

        private bool CanGoToNextStep()
        {
            // Forward navigation requires both a following node and a valid current step.
            return CurrentStep.Next != null && CurrentStep.Value.Validate();
        }

        /// <summary>
        /// Makes bound controls re-query the three Can methods. This runs after each move and when
        /// the refresh event is published, for example when a step's input changes validity.
        /// </summary>
        private void RefreshCommands()
        {
            CreateNewDocumentCommand.RaiseCanExecuteChanged();
            GoToPreviousStepCommand.RaiseCanExecuteChanged();
            GoToNextStepCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// OrderBy sorts ascending and is stable, so input numbered 3, 1, 2 becomes the chain 1, 2,
        /// 3, and duplicate numbers keep their input order.
        /// </summary>
        private void AddSteps(IEnumerable<INewDocumentWithExcelFileImportStepViewModel> stepViewModels)
        {
            LinkedListNode<INewDocumentWithExcelFileImportStepViewModel> currentStepInCreation = null;

            foreach (INewDocumentWithExcelFileImportStepViewModel stepViewModel in
                stepViewModels.OrderBy(e => e.StepNumber))
            {
                // The first sorted step becomes the head and starts active. Every later step is
                // linked after the previously added node.
                if (currentStepInCreation == null)
                {
                    stepViewModel.IsActive = true;
                    stepViewModel.DataImportContext = _excelFileImportContext;
                    currentStepInCreation = new LinkedListNode<INewDocumentWithExcelFileImportStepViewModel>(stepViewModel);
                    _steps.AddFirst(currentStepInCreation);
                }
                else
                {
                    stepViewModel.DataImportContext = _excelFileImportContext;
                    var nextStep = new LinkedListNode<INewDocumentWithExcelFileImportStepViewModel>(stepViewModel);
                    _steps.AddAfter(currentStepInCreation, nextStep);
                    currentStepInCreation = nextStep;
                }
            }
        }

        /// <summary>
        /// The async work is started and not awaited, so the command returns at once while creation
        /// continues.
        /// </summary>
        private void CreateNewDocument()
        {
            CreateNewDocumentAsync().ConfigureAwait(false);
        }

        private async Task CreateNewDocumentAsync()
        {
            // Assigned inside the lambda and read after the await. It stays null if the lambda
            // never sets it.
            string temporaryProjectName = null;

            // The work is run through the task wrapper together with the busy message shown while
            // the project is created.
            await _taskFactoryWrapper.StartNewTaskWithLockedUi(() =>
            {
                // Asks for the backstage to close before the project is built.
                _eventAggregator.GetEvent<CloseBackstageEvent>().Publish(true);

                // The last step's values are only pushed into the context on Finish, so they must
                // be saved here before creation reads the context.
                CurrentStep.Value.UpdateContext();

                temporaryProjectName = _excelBasedProjectService.CreateTemporaryProject(_excelFileImportContext);

            }, Resources.ExcelBasedProjectCreateBusyMessage);

            // A null or empty name ends the flow without Reset, so the wizard keeps its current
            // state and step.
            if (string.IsNullOrEmpty(temporaryProjectName))
            {
                return;
            }

            // The wizard is cleared only after a project name was obtained.
            Reset();

            // The temporary project is opened as an in-memory connection and marked writable.
            var connectionData = new InMemoryConnectionData(temporaryProjectName)
            {
                IsReadonly = false
            };

            // Publishes only if GetEvent returns an event instance.
            _eventAggregator.GetEvent<ProjectOpenedEvent>()?.Publish(connectionData);
        }
    }
}
