/*
 * Lets the user build a variable sequence for one selected grid cell from a list of part view
 * models, preview the joined text, and write it back to the cell. Init must run first: it stores
 * the cell position, media height, area and component list, creates the shared
 * EditMarkerController, builds AvailableParts from the evaluator, and loads any existing sequence
 * into NewSequenceParts. Every change to NewSequenceParts goes through one collection handler,
 * which initialises an added part, re-evaluates the apply command and rebuilds the preview.
 * Applying passes the ordered part models to the settings service and publishes CloseModalEvent to
 * close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.MkSeriesDevices.Navigator;
using Ralsalor.Printing.MkSeriesDevices.Properties;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public class EditVariableSequenceViewModel : NotificationObject, IEditVariableSequenceViewModel
    {

        private readonly IEventAggregator _eventAggregator;
        private readonly IMarkerComponentSettingsService _componentSettingsService;
        private readonly IVariableSequenceExpressionEvaluator _variableSequenceExpressionEvaluator;
        private readonly IVariableSequenceSelectorMarkerViewModelGenerator _selectorMarkerViewModelGenerator;
        /// <summary>
        /// The handlers below read these fields, which Init fills; parts added to NewSequenceParts
        /// before Init would get default values.
        /// </summary>
        private IMarkerListWithSettings _markerListWithSettings;
        private IList<IComponentSettings> _components;
        private int _area;
        private decimal _mediaHeight;
        private int _rowIndex;
        private int _colIndex;
        private string _previewText;
        private Guid _selectedCellId;

        private readonly object _locker=new object();


        public EditVariableSequenceViewModel(IEventAggregator eventAggregator, IMarkerComponentSettingsService componentSettingsService, IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator, IVariableSequenceSelectorMarkerViewModelGenerator selectorMarkerViewModelGenerator)
        {
            _eventAggregator = eventAggregator;
            _componentSettingsService = componentSettingsService;
            _variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
            _selectorMarkerViewModelGenerator = selectorMarkerViewModelGenerator;

            NewSequenceParts = new ObservableCollection<IVariableSequencePartViewModel>();
            NewSequenceParts.CollectionChanged += NewSequencePartsCollectionChanged;
            RemoveExpressionElement = new DelegateCommand<IVariableSequencePartViewModel>(RemoveExpressionColumn);
            ApplySequenceCommand = new DelegateCommand(ExecuteApplySequence, CanExecuteApplySequence);
        }

        private void ExecuteApplySequence()
        {
            // The parts are passed in the order they appear in NewSequenceParts, so reordering the
            // list reorders the stored sequence.
            _componentSettingsService.ChangeCellToVariableSequence(_components, _mediaHeight, _rowIndex, _colIndex, _area, 
                NewSequenceParts.Select(x => x.Part).ToList());

            // Publishing true on CloseModalEvent closes the modal dialog hosting this view model.
            _eventAggregator.GetEvent<CloseModalEvent>().Publish(true);
        }

        private bool CanExecuteApplySequence()
        {
            // An empty sequence can never be applied; otherwise every part must be valid, so one
            // invalid part disables the command.
            if(NewSequenceParts.Count>0) 
                return NewSequenceParts.All(x => x.IsValid);

            return false;
        }

        private void RemoveExpressionColumn(IVariableSequencePartViewModel sequencePart)
        {
            // The collection handler then refreshes the preview and the command state.
            NewSequenceParts.Remove(sequencePart);
        }

        private void NewSequencePartsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals have null NewItems, so they only refresh. Only the first added item is
            // initialised, with the navigator, cell id and controller stored by Init.
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                var viewModel = e.NewItems[0] as IVariableSequencePartViewModel;
                viewModel?.Init(_markerListWithSettings as INavigatorViewModelCore, _selectedCellId, EditMarkerController);
            }

            // Adding or removing parts changes the Count and All checks in
            // CanExecuteApplySequence, so the command state is re-evaluated here.
            ApplySequenceCommand.RaiseCanExecuteChanged();
            WhenValidate();
        }

        /// <summary>
        /// True only when a marker was selected at Init time; it is set there without a change
        /// notification.
        /// </summary>
        public bool CanDrag { get; private set; }

        public string PreviewText
        {
            get => _previewText;
            private set { _previewText = value;
                RaisePropertyChanged(() => PreviewText);
            }
        }

        /// <summary>
        /// Recreated on each Init call, so earlier available parts are discarded.
        /// </summary>
        public ObservableCollection<IVariableSequencePartViewModel> AvailableParts { get; private set; }
        
        public ObservableCollection<IVariableSequencePartViewModel> NewSequenceParts { get; }
        public DelegateCommand ApplySequenceCommand { get; }

        public void Init(IMarkerListWithSettings markerListWithSettings, IList<IComponentSettings> componentSettings, ILayoutGridButtonViewModel selectedCell, decimal mediaHeight, int area, IVariableSequenceSettings currentSettings)
        {
            _markerListWithSettings = markerListWithSettings;
            _selectedCellId = selectedCell.GridComponentSettings.Id;
            _components = componentSettings;
            _mediaHeight = mediaHeight;
            _rowIndex = selectedCell.Row;
            _colIndex = selectedCell.Column;
            _area = area;

            // Takes the view model of the first selected marker controller, or null when none is
            // selected.
            MarkerViewModel = _markerListWithSettings.SelectedMarkerControllers.FirstOrDefault()?.ViewModel;
            // This one controller is passed to every part's Init, so all parts evaluate against
            // the same marker.
            EditMarkerController = _selectorMarkerViewModelGenerator.GenerateController(markerListWithSettings as INavigatorViewModelCore, _components);
            
            CanDrag = MarkerViewModel != null;

            AvailableParts = new ObservableCollection<IVariableSequencePartViewModel>();
            
            foreach (var part in _variableSequenceExpressionEvaluator.GenerateAvailableParts())
            {
                // RefreshPreview is the part's refresh callback, so editing a part's text or
                // format rebuilds PreviewText.
                var viewModel = new VariableSequencePartViewModel(part, _components, _variableSequenceExpressionEvaluator, _selectorMarkerViewModelGenerator, RefreshPreview);
                viewModel.Init(markerListWithSettings as INavigatorViewModelCore, _selectedCellId, EditMarkerController);
                AvailableParts.Add(viewModel);
            }

            // With no current settings or no stored sequence, the new sequence starts empty.
            if (currentSettings?.Sequence == null)
                return;
            foreach (var item in currentSettings.Sequence)
            {
                var viewModel = new VariableSequencePartViewModel(item, _components, _variableSequenceExpressionEvaluator, _selectorMarkerViewModelGenerator, RefreshPreview);
                viewModel.Init(markerListWithSettings as INavigatorViewModelCore ,_selectedCellId, EditMarkerController);
                // Adding also fires the collection handler, which refreshes the preview and the
                // apply command.
                NewSequenceParts.Add(viewModel);
            }
        }

        public IMarkerViewModel MarkerViewModel { get; set; }
        public IMarkerController EditMarkerController { get; set; }

        private void WhenValidate()
        {
            RefreshPreview();
        }

        private void RefreshPreview()
        {
            // The lock serialises preview rebuilds, because part callbacks and collection changes
            // both call this method.
            lock (_locker)
            {
                var texts = NewSequenceParts.Select(x => x.Text).ToList();
                // The part texts are joined with no separator; for example, "A", "-" and "12" give
                // "A-12".
                PreviewText = string.Join("", texts);

                // The callback reaches this method when a part's text changes, so validity may
                // have changed too and the command is re-evaluated.
                ApplySequenceCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand<IVariableSequencePartViewModel> RemoveExpressionElement { get; }
    }
}
