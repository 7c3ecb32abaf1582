/*
 * Edits the ordered list of variable parts that make up a grid text cell's variable data source.
 * Initialize fills AvailableParts from the evaluator and subscribes to FocusChangedEvent. From
 * then on, focusing an editable component calls UpdateFromComponent, which reloads
 * NewSequenceParts from that component's settings. The add, remove and move commands change
 * NewSequenceParts, and each edit publishes ComponentDataSourceSettingsChangedEvent with true.
 * Callers then check IsValid and call ComposeDataSource to turn the edited list back into a data
 * source. Dispose removes the focus subscription.
 */
namespace Ralsalor.Printing.GridReliant.PropertiesPane
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using Ralsalor.Business.Events;
    using Ralsalor.Common.Models;
    using Ralsalor.Core.Controller;
    using Ralsalor.Core.Models;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.Services;
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.ViewModels.MarkerComponents;
    using Ralsalor.Core.Views;
    using Ralsalor.Printing.GridReliant.Properties;
    using Ralsalor.Printing.GridReliant.ViewModel;
    using System.Collections.Generic;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Norbeza.Core.Components.Models.Ralsalor.Concrete;
    using IComponentDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSource;
    using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
    using ComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Concrete.ComponentVariableDataSource;
    using IComponentDataSourceSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentDataSourceSettings;
    using IComponentVariableDataSource = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentVariableDataSource;
    using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

    public class VariableTextCellDataTypeViewModel : BindableBase, IVariableTextCellDataTypeViewModel, IDisposable
    {
        private readonly IComponentSettingsService componentSettingsService;
        private readonly IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator;
        private readonly IVariableSequenceSelectorMarkerViewModelGenerator selectorMarkerViewModelGenerator;
        /// <summary>
        /// Stays null until Initialize runs; it is passed to every part view model and to
        /// controller generation.
        /// </summary>
        private INavigatorViewModelCore navigatorViewModelCore;
        /// <summary>
        /// Read once in the constructor and handed to every part view model this class creates.
        /// </summary>
        private readonly IResolution navigatorResolution;
        private IVariableSequencePartViewModel selectedPart;
        private IVariableSequencePartViewModel selectedEditPart;
        /// <summary>
        /// Id of the loaded component's grid settings, given to each part through Update.
        /// </summary>
        private Guid componentId;
        /// <summary>
        /// Result of componentSettingsService.Clone on the marker's settings, set in
        /// UpdateFromComponent and handed to every part added afterwards.
        /// </summary>
        private IList<IComponentSettings> componentsSettings;
        /// <summary>
        /// The component last loaded by UpdateFromComponent. A repeat load of the same instance
        /// returns early, and focusing a non-editable component sets this to null so the next load
        /// rebuilds.
        /// </summary>
        private IEditableGridComponentViewModel editableGridComponentViewModel;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Palette of parts the user can pick from; entries are copied into the sequence, never
        /// moved.
        /// </summary>
        private readonly ObservableCollection<IVariableSequencePartViewModel> availableParts;
        /// <summary>
        /// The sequence being edited, in output order; ActualText and ComposeDataSource both read
        /// it in this order.
        /// </summary>
        private readonly ObservableCollection<IVariableSequencePartViewModel> newSequenceParts;
        private IMarkerController editMarkerController;
        private IMarkerViewModel markerViewModel;

        private readonly DelegateCommand addToSequenceCommand;
        private readonly DelegateCommand removeExpressionElementCommand;
        private readonly DelegateCommand moveExpressionUpwardCommand;
        private readonly DelegateCommand moveExpressionDownwardCommand;

        public ObservableCollection<IVariableSequencePartViewModel> AvailableParts
        {
            get { return availableParts; }
        }

        public ObservableCollection<IVariableSequencePartViewModel> NewSequenceParts
        {
            get { return newSequenceParts; }
        }

        public VariableTextCellDataTypeViewModel(IEventAggregator eventAggregator,
            IComponentSettingsService componentSettingsService,
            IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator,
            IVariableSequenceSelectorMarkerViewModelGenerator selectorMarkerViewModelGenerator)
        {
            this.eventAggregator = eventAggregator;
            this.componentSettingsService = componentSettingsService;
            this.variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
            this.selectorMarkerViewModelGenerator = selectorMarkerViewModelGenerator;
            navigatorResolution = Resolutions.Instance.Navigator;
            availableParts = new ObservableCollection<IVariableSequencePartViewModel>();
            newSequenceParts = new ObservableCollection<IVariableSequencePartViewModel>();
            addToSequenceCommand = new DelegateCommand(AddNewSequencePart, CanAddNewSequencePart);
            removeExpressionElementCommand = new DelegateCommand(RemoveExpressionElement, () => true);
            moveExpressionUpwardCommand = new DelegateCommand(MoveExpressionUpward, CanMoveExpressionUpward);
            moveExpressionDownwardCommand = new DelegateCommand(MoveExpressionDownward, CanMoveExpressionDownward);
        }

        /// <summary>
        /// IndexOf gives -1 when SelectedEditPart is null or not in the list, which disables the
        /// command. With 3 parts, index 1 allows a move and index 2, the last, does not.
        /// </summary>
        private bool CanMoveExpressionDownward()
        {
            var index = NewSequenceParts.IndexOf(SelectedEditPart);
            return index >= 0 && index < NewSequenceParts.Count - 1;
        }

        private void MoveExpressionDownward()
        {
            var index = NewSequenceParts.IndexOf(SelectedEditPart);
            NewSequenceParts.Move(index, index + 1);
            // SelectedEditPart is not reassigned, so its setter does not refresh the commands; its
            // new position changes both can-execute results, so they are raised here.
            MoveExpressionUpwardCommand.RaiseCanExecuteChanged();
            MoveExpressionDownwardCommand.RaiseCanExecuteChanged();
            eventAggregator.GetEvent<ComponentDataSourceSettingsChangedEvent>()?.Publish(true);
        }

        private bool CanMoveExpressionUpward()
        {
            // Both -1 (no selection or not found) and 0 (already first) give false.
            return NewSequenceParts.IndexOf(SelectedEditPart) > 0;
        }

        private void MoveExpressionUpward()
        {
            var index = NewSequenceParts.IndexOf(SelectedEditPart);
            NewSequenceParts.Move(index, index - 1);
            MoveExpressionUpwardCommand.RaiseCanExecuteChanged();
            MoveExpressionDownwardCommand.RaiseCanExecuteChanged();
            eventAggregator.GetEvent<ComponentDataSourceSettingsChangedEvent>()?.Publish(true);
        }

        /// <summary>
        /// The command is always enabled. A null or absent SelectedEditPart leaves the list
        /// unchanged, but the change event is still published.
        /// </summary>
        private void RemoveExpressionElement()
        {
            NewSequenceParts.Remove(SelectedEditPart);
            eventAggregator.GetEvent<ComponentDataSourceSettingsChangedEvent>()?.Publish(true);
        }

        private bool CanAddNewSequencePart()
        {
            return SelectedPart != null;
        }

        private void AddNewSequencePart()
        {
            // Adds a copy, so the palette entry can be added again. Update binds the copy to the
            // loaded component's cloned settings, id and controller, which keep their defaults if
            // no component has been loaded.
            var viewModel = SelectedPart.Copy();
            viewModel.Update(componentsSettings, componentId, EditMarkerController);
            NewSequenceParts.Add(viewModel);
            // Selecting the new part runs the SelectedEditPart setter, which refreshes the move
            // commands.
            SelectedEditPart = viewModel;
            eventAggregator.GetEvent<ComponentDataSourceSettingsChangedEvent>()?.Publish(true);
        }

        private void HandleFocusChangedEvent(IGridComponentViewModel viewModel)
        {
            // A non-editable focus target only forgets the remembered component; NewSequenceParts
            // keeps its current contents.
            if (!(viewModel is IEditableGridComponentViewModel editableGridComponentViewModel))
            {
                this.editableGridComponentViewModel = null;
                return;
            }

            UpdateFromComponent(editableGridComponentViewModel);
        }

        public string DataTemplateName
        {
            get { return "VariableTextCellData"; }
        }

        public string Name
        {
            get { return Resources.VariableDataSourceItem; }
        }

        public TextWithMetadata ActualText
        {
            get
            {
                // Joins part texts with no separator, so parts with texts "AB" and "12" give
                // "AB12".
                return new TextWithMetadata(
                    string.Join(string.Empty, NewSequenceParts.Select(e => e.Text)));
            }
        }

        public void Initialize(INavigatorViewModelCore navigatorViewModelCore)
        {
            this.navigatorViewModelCore = navigatorViewModelCore;
            var partsWithValues = variableSequenceExpressionEvaluator.GenerateAvailableParts();
            // AvailableParts is not cleared first, so a second call appends another set of parts.
            foreach (var i in partsWithValues)
            {
                var viewModel = new VariableSequencePartViewModel(eventAggregator, variableSequenceExpressionEvaluator,
                    selectorMarkerViewModelGenerator);
                viewModel.Initialize(i, this.navigatorViewModelCore, navigatorResolution);
                AvailableParts.Add(viewModel);
            }

            // Focus changes reach UpdateFromComponent only after this subscription is made.
            eventAggregator.GetEvent<FocusChangedEvent>()?.Subscribe(HandleFocusChangedEvent);
        }

        public IVariableSequencePartViewModel SelectedPart
        {
            get { return selectedPart; }
            set
            {
                selectedPart = value;
                RaisePropertyChanged("SelectedPart");
                // AddToSequenceCommand is enabled only while SelectedPart is non-null, so its
                // state is refreshed on every assignment.
                AddToSequenceCommand.RaiseCanExecuteChanged();
            }
        }

        public IVariableSequencePartViewModel SelectedEditPart
        {
            get { return selectedEditPart; }
            set
            {
                selectedEditPart = value;
                RaisePropertyChanged("SelectedEditPart");
                MoveExpressionUpwardCommand.RaiseCanExecuteChanged();
                MoveExpressionDownwardCommand.RaiseCanExecuteChanged();
            }
        }

        public IMarkerController EditMarkerController
        {
            get { return editMarkerController; }
            set { editMarkerController = value; }
        }

        public IMarkerViewModel MarkerViewModel
        {
            get { return markerViewModel; }
            set { markerViewModel = value; }
        }

        public void UpdateFromComponent(IEditableGridComponentViewModel viewModel)
        {
            // Reference comparison, so a focus event for the component already loaded leaves the
            // current edits in place.
            if (editableGridComponentViewModel == viewModel) return;
            editableGridComponentViewModel = viewModel;
            NewSequenceParts.Clear();
            MarkerViewModel = viewModel.MarkerViewModel;
            // The marker, the cloned settings and the controller must all be set before the loop
            // below, because each part's Update reads them.
            var settings = MarkerViewModel.GetComponentsSettings();
            componentsSettings = componentSettingsService.Clone(settings);
            // A Settings object that is not IGridComponentSettings throws InvalidCastException
            // here.
            componentId = ((IGridComponentSettings)viewModel.Settings).Id;
            EditMarkerController =
                selectorMarkerViewModelGenerator.GenerateController(navigatorViewModelCore, componentsSettings,
                    MarkerViewModel);

            // A component whose data source is not a variable source ends with an empty sequence,
            // and no change event is published for it.
            if (!(viewModel.Settings is IComponentDataSourceSettings dataSourceSettings &&
                  dataSourceSettings.DataSource is IComponentVariableDataSource))
            {
                return;
            }

            var sequence = ((IComponentVariableDataSource)dataSourceSettings.DataSource).Sequence;

            foreach (var i in sequence)
            {
                var vm = new VariableSequencePartViewModel(eventAggregator, variableSequenceExpressionEvaluator,
                    selectorMarkerViewModelGenerator);
                // Each part is initialized with the result of Copy() rather than the stored
                // sequence element itself.
                vm.Initialize(i.Copy(), navigatorViewModelCore, navigatorResolution);
                vm.Update(componentsSettings, componentId, EditMarkerController);
                NewSequenceParts.Add(vm);
            }

            // Null when the stored sequence is empty, which disables both move commands.
            SelectedEditPart = NewSequenceParts.FirstOrDefault();
            eventAggregator.GetEvent<ComponentDataSourceSettingsChangedEvent>()?.Publish(true);
        }

        public bool IsValid
        {
            // The count check is needed because All returns true on an empty list; an empty
            // sequence is therefore invalid.
            get { return NewSequenceParts.Count > 0 && NewSequenceParts.All(e => e.IsValid); }
        }

        public IComponentDataSource ComposeDataSource()
        {
            // ToList takes a snapshot of the parts in their current order, so later edits do not
            // change the returned source.
            return new ComponentVariableDataSource {Sequence = NewSequenceParts.Select(e => e.Part).ToList()};
        }
        
        public DelegateCommand AddToSequenceCommand
        {
            get { return addToSequenceCommand; }
        }

        public DelegateCommand RemoveExpressionElementCommand
        {
            get { return removeExpressionElementCommand; }
        }

        public DelegateCommand MoveExpressionUpwardCommand
        {
            get { return moveExpressionUpwardCommand; }
        }

        public DelegateCommand MoveExpressionDownwardCommand
        {
            get { return moveExpressionDownwardCommand; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Whatever the disposing value, unsubscribing means later focus changes no longer reload
        /// this view model.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            eventAggregator.GetEvent<FocusChangedEvent>()?.Unsubscribe(HandleFocusChangedEvent);
        }
    }
}
