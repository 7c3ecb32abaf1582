/*
 * Backs the variable sequence editor dialog. It offers a palette of available parts, keeps the
 * user's ordered choice in NewSequenceParts, shows their joined text as a live preview, and on
 * apply writes the sequence to the selected cell. Init must run first: it stores the cell
 * position, area, media height and components, builds an edit marker controller, and fills both
 * collections. Every change to NewSequenceParts initialises the added part, refreshes the apply
 * command and rebuilds the preview. Parts also call back into the preview through a delegate given
 * at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class EditVariableSequenceViewModel : NotificationObject, IEditVariableSequenceViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IMarkerComponentSettingsService _componentSettingsService;
        private readonly IVariableSequenceExpressionEvaluator _variableSequenceExpressionEvaluator;
        private readonly IVariableSequenceSelectorMarkerViewModelGenerator _selectorMarkerViewModelGenerator;
        private IMarkerListWithSettings _markerListWithSettings;
        private IList<IComponentSettings> _componentSettings;
        private int _area;
        private decimal _mediaHeight;
        private int _row;
        private int _column;
        private string _expression;
        /// <summary>
        /// Holds the Id of the selected cell's settings, which is handed to every part's Init.
        /// </summary>
        private Guid _setting;
        private readonly IResolution _resolution;
        /// <summary>
        /// Guards the preview rebuild so that setting PreviewText and refreshing the command do not
        /// interleave.
        /// </summary>
        private readonly object _lockObj = new object();
        private bool _canDrag;
        private ObservableCollection<IVariableSequencePartViewModel> _availableParts;
        private readonly ObservableCollection<IVariableSequencePartViewModel> _newSequenceParts;
        private readonly DelegateCommand _applySequenceCommand;
        private IMarkerViewModel _markerViewModel;
        private IMarkerController _editMarkerController;
        private readonly DelegateCommand<IVariableSequencePartViewModel> _removeExpressionElement;

        public EditVariableSequenceViewModel(
            IEventAggregator eventAggregator,
            IMarkerComponentSettingsService componentSettingsService,
            IVariableSequenceExpressionEvaluator variableSequenceExpressionEvaluator,
            IVariableSequenceSelectorMarkerViewModelGenerator selectorMarkerViewModelGenerator)
        {
            _eventAggregator = eventAggregator;
            _componentSettingsService = componentSettingsService;
            _variableSequenceExpressionEvaluator = variableSequenceExpressionEvaluator;
            _selectorMarkerViewModelGenerator = selectorMarkerViewModelGenerator;
            _newSequenceParts = new ObservableCollection<IVariableSequencePartViewModel>();
            // The handler is attached in the constructor so that parts added during Init are
            // handled as well.
            _newSequenceParts.CollectionChanged += NewSequencePartsOnCollectionChanged;
            _removeExpressionElement = new DelegateCommand<IVariableSequencePartViewModel>(RemoveExpression);
            _applySequenceCommand = new DelegateCommand(ApplySequence, CanApplySequence);
            // Every part receives the navigator resolution taken from the global Resolutions
            // instance.
            _resolution = Resolutions.Instance.Navigator;
        }

        private void ApplySequence()
        {
            // The chosen parts go to the settings service in their current order, then a
            // close-modal event with true shuts the dialog.
            _componentSettingsService.ChangeCellToVariableSequence(
               _componentSettings, _mediaHeight, _row, _column, _area, NewSequenceParts.Select(p => p.Part).ToList());
            _eventAggregator
                .GetEvent<CloseModalEvent>()
                .Publish(true);
        }

        /// <summary>
        /// An empty sequence cannot be applied; with three parts where one is invalid, All returns
        /// false and the command stays disabled.
        /// </summary>
        private bool CanApplySequence()
        {
            if (NewSequenceParts.Count == 0)
                return false;

            return NewSequenceParts.All(p => p.IsValid);
        }

        /// <summary>
        /// A removal raises CollectionChanged with NewItems null, so the handler only refreshes the
        /// command and the preview.
        /// </summary>
        private void RemoveExpression(IVariableSequencePartViewModel item)
        {
            NewSequenceParts.Remove(item);
        }

        private void NewSequencePartsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Only the first new item is initialised, which covers single Add calls. This includes
            // parts added by Init, which were already initialised there. A Clear reports NewItems
            // as null.
            if (args.NewItems != null && args.NewItems.Count > 0 
                && args.NewItems[0] is IVariableSequencePartViewModel newItem)
            {
                newItem.Init(_markerListWithSettings as INavigatorViewModelCore, _setting, EditMarkerController);
            }
                
            _applySequenceCommand.RaiseCanExecuteChanged();
            TriggerPreviewCalculation();
        }

        public bool CanDrag
        {
            get => _canDrag;

            private set => _canDrag = value;
        }

        public string PreviewText
        {
            get => _expression;

            private set
            {
                _expression = value;
                RaisePropertyChanged(() => PreviewText);
            }
        }

        /// <summary>
        /// The setter raises no change notification. The view still sees the palette because the
        /// composer assigns the DataContext only after Init has built it.
        /// </summary>
        public ObservableCollection<IVariableSequencePartViewModel> AvailableParts
        {
            get => _availableParts;

            private set => _availableParts = value;
        }

        public ObservableCollection<IVariableSequencePartViewModel> NewSequenceParts => _newSequenceParts;

        public DelegateCommand ApplySequenceCommand => _applySequenceCommand;

        public void Init(IMarkerListWithSettings markerListWithSettings, IList<IComponentSettings> componentSettings, ILayoutGridButtonViewModel selectedCell, decimal mediaHeight, int area, IVariableSequenceSettings currentSettings)
        {
            _markerListWithSettings = markerListWithSettings;
            _setting = selectedCell.GridComponentSettings.Id;
            _componentSettings = componentSettings;
            _mediaHeight = mediaHeight;
            _row = selectedCell.Row;
            _column = selectedCell.Column;
            _area = area;
            // This is null when no marker controller is selected, which leaves CanDrag false.
            MarkerViewModel = markerListWithSettings.SelectedMarkerControllers.FirstOrDefault()?.ViewModel;
            // The `as` cast passes null when the marker list is not a navigator view model core.
            EditMarkerController = _selectorMarkerViewModelGenerator.GenerateController(markerListWithSettings as INavigatorViewModelCore, _componentSettings);
            CanDrag = MarkerViewModel != null;
            AvailableParts = new ObservableCollection<IVariableSequencePartViewModel>();

            // Palette parts go into AvailableParts only, so the collection handler never runs for
            // them.
            foreach (var part in _variableSequenceExpressionEvaluator.GenerateAvailableParts())
            {
                var model = new VariableSequencePartViewModel(part, _componentSettings, 
                    _variableSequenceExpressionEvaluator, _selectorMarkerViewModelGenerator,
                    TriggerPreviewCalculation, _resolution);
                model.Init(markerListWithSettings as INavigatorViewModelCore, _setting, EditMarkerController);
                    AvailableParts.Add(model);
            }

            // With no current settings or no sequence, the editor starts empty and apply stays
            // disabled.
            if (currentSettings?.Sequence == null)
                return;

            foreach (var part in currentSettings.Sequence)
            {
                var model = new VariableSequencePartViewModel(part, _componentSettings,
                    _variableSequenceExpressionEvaluator, _selectorMarkerViewModelGenerator,
                    TriggerPreviewCalculation, _resolution);
                model.Init(markerListWithSettings as INavigatorViewModelCore, _setting, EditMarkerController);
                // Each Add fires the collection handler, so the preview is rebuilt once per loaded
                // part.
                NewSequenceParts.Add(model);
            }
        }

        public IMarkerViewModel MarkerViewModel
        {
            get => _markerViewModel;
            set => _markerViewModel = value;
        }

        public IMarkerController EditMarkerController
        {
            get => _editMarkerController;
            set => _editMarkerController = value;
        }

        /// <summary>
        /// This method is passed to every part as a callback, so edits inside a part refresh the
        /// preview.
        /// </summary>
        private void TriggerPreviewCalculation()
        {
            CalculatePreview();
        }

        private void CalculatePreview()
        {
            lock (_lockObj)
            {
                // The texts are joined with no separator: parts reading "A-" and "001" give
                // "A-001", and an empty list gives "".
                PreviewText = string.Join("", NewSequenceParts.Select(e=>e.Text).ToList());
                _applySequenceCommand.RaiseCanExecuteChanged();
            }

        }

        public DelegateCommand<IVariableSequencePartViewModel> RemoveExpressionElement => _removeExpressionElement;
    }
}
