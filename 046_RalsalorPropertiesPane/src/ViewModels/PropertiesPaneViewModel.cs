using System.Collections.ObjectModel;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.PropertiesPane.ViewModels
{
    /// <summary>
    /// Lists the cell data types that the connector of the focused cell's printer offers, each
    /// updated from that cell, and applies the chosen one to the cell.
    /// </summary>
    public class PropertiesPaneViewModel : BindableBase, IPropertiesPaneViewModel
    {
        private readonly IPropertiesPaneConnector[] _connectors;
        private readonly DelegateCommand _applyDataSourceCommand;
        private IPropertiesPaneConnector _currentConnector;
        private INavigatorViewModelCore _navigatorViewModel;
        private IEditableGridComponentViewModel _component;
        private ObservableCollection<ICellDataTypeViewModel> _cellDataTypes = new ObservableCollection<ICellDataTypeViewModel>();
        private ICellDataTypeViewModel _selectedCellDataType;
        private bool _editableCellIsSelected;
        private bool _isActive;

        public PropertiesPaneViewModel(IEventAggregator eventAggregator, IPropertiesPaneConnector[] connectors)
        {
            _connectors = connectors;
            _applyDataSourceCommand = new DelegateCommand(ApplyDataSource, CanApplyDataSource);

            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()?.Subscribe(OnNavigatorViewModelCreated);
            eventAggregator.GetEvent<FocusChangedEvent>()?.Subscribe(OnFocusChanged);
            eventAggregator.GetEvent<ComponentDataSourceSettingsChangedEvent>()?.Subscribe(e => _applyDataSourceCommand.RaiseCanExecuteChanged());
            eventAggregator.GetEvent<ActivateSpecificPaneEvent>()?.Subscribe(e => IsActive = e == PaneId);
        }

        public int PaneId => ActivablePanesIdentifiers.PropertiesPane;

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        public ObservableCollection<ICellDataTypeViewModel> CellDataTypes
        {
            get => _cellDataTypes;
            set => SetProperty(ref _cellDataTypes, value);
        }

        public ICellDataTypeViewModel SelectedCellDataType
        {
            get => _selectedCellDataType;
            set
            {
                SetProperty(ref _selectedCellDataType, value);
                _applyDataSourceCommand.RaiseCanExecuteChanged();
            }
        }

        public bool EditableCellIsSelected
        {
            get => _editableCellIsSelected;
            set
            {
                SetProperty(ref _editableCellIsSelected, value);
                _applyDataSourceCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand ApplyDataSourceCommand => _applyDataSourceCommand;

        /// <summary>
        /// The data types were initialized with the previous navigator, so they are dropped and
        /// made again on the next focus.
        /// </summary>
        private void OnNavigatorViewModelCreated(INavigatorViewModelCore navigatorViewModel)
        {
            _navigatorViewModel = navigatorViewModel;
            SetConnector(null);
        }

        private void OnFocusChanged(IGridComponentViewModel viewModel)
        {
            _component = viewModel as IEditableGridComponentViewModel;
            EditableCellIsSelected = _component != null;
            if (_component == null)
            {
                return;
            }

            // As in FixedTextCommandService, the first connector that supports the printer answers.
            SetConnector(_connectors.FirstOrDefault(e => e.IsSupported(_component.MarkerViewModel.PrinterId)));

            foreach (var cellDataType in CellDataTypes)
            {
                cellDataType.UpdateFromComponent(_component);
            }
        }

        /// <summary>
        /// The connector hands out new data types on every call and the pane owns them, so the
        /// old ones are disposed when another connector (or none) takes over.
        /// </summary>
        private void SetConnector(IPropertiesPaneConnector connector)
        {
            if (connector == _currentConnector)
            {
                return;
            }

            foreach (var cellDataType in CellDataTypes)
            {
                cellDataType.Dispose();
            }

            _currentConnector = connector;
            var cellDataTypes = connector?.SupportedDataTypeViewModels() ?? new ICellDataTypeViewModel[0];
            foreach (var cellDataType in cellDataTypes)
            {
                cellDataType.Initialize(_navigatorViewModel);
            }

            CellDataTypes = new ObservableCollection<ICellDataTypeViewModel>(cellDataTypes);
            SelectedCellDataType = CellDataTypes.FirstOrDefault();
        }

        private bool CanApplyDataSource()
        {
            return EditableCellIsSelected && SelectedCellDataType != null && SelectedCellDataType.IsValid;
        }

        /// <summary>
        /// The cell gets the composed data source and refreshes itself and its marker from it.
        /// </summary>
        private void ApplyDataSource()
        {
            if (_component.Settings is IComponentDataSourceSettings settings)
            {
                settings.DataSource = SelectedCellDataType.ComposeDataSource();
                _component.Refresh(true, true);
            }
        }
    }
}
