/*
 * Reads the wizard's connection into Rows and column view models when a context is set, and again
 * on each relevant connection change. AfterSetContext moves the PropertyChanged subscription to
 * the new connection and then loads. OnConnectionPropertyChanged reloads and publishes
 * ConnectionSettingsUpdatedEvent with the new IsValid. IsValid drives IsGridEnabled, and
 * IsDataConsistent, meaning at least one row was read, drives ErrorVisibility.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Prism.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.Events;
using Ralsalor.DataImport.Properties;
using Ralsalor.DataImport.Service;
using Ralsalor.DataImport.ViewModels.Context;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    /// <summary>
    /// First wizard step: reads the source of the connection into rows and columns, and reads it
    /// again whenever a connection setting changes, announcing the new state to the wizard.
    /// </summary>
    public class OpenDataSourceViewModel : DataImportStepViewModelBase, IOpenDataSourceViewModel
    {
        private readonly IDataSourceReader _dataSourceReader;
        private readonly IEventAggregator _eventAggregator;
        private readonly IColumnsViewModel _columns;
        private INotifyPropertyChanged _observedConnection;
        private bool _isValid;
        private bool _isDataConsistent;

        public OpenDataSourceViewModel(IDataSourceReader dataSourceReader, IEventAggregator eventAggregator)
        {
            _dataSourceReader = dataSourceReader;
            _eventAggregator = eventAggregator;
            // One columns view model lives for the whole step; each load clears and refills it.
            _columns = new ColumnsViewModel();

            StepNo = 1;
            Title = Resources.DataImportStep1Title;
            Description = Resources.DataImportStep1Description;
        }

        public override string DataTemplateName => "DataImportStepOpenTemplate";

        public IConnectionViewModel ConnectionViewModel => DataImportContext?.Connection;

        public IColumnsViewModel Columns => _columns;

        public bool IsValid
        {
            get => _isValid;
            set
            {
                if (SetProperty(ref _isValid, value))
                {
                    RaisePropertyChanged(nameof(IsGridEnabled));
                }
            }
        }

        public bool IsGridEnabled => IsValid;

        public bool IsDataConsistent
        {
            get => _isDataConsistent;
            set
            {
                if (SetProperty(ref _isDataConsistent, value))
                {
                    RaisePropertyChanged(nameof(ErrorVisibility));
                }
            }
        }

        public Visibility ErrorVisibility => IsDataConsistent ? Visibility.Collapsed : Visibility.Visible;

        protected override void AfterSetContext()
        {
            base.AfterSetContext();

            // Detaches from the previous connection first. A replaced connection then stops
            // triggering reloads, and the same connection set again is not subscribed twice.
            if (_observedConnection != null)
            {
                _observedConnection.PropertyChanged -= OnConnectionPropertyChanged;
            }

            _observedConnection = ConnectionViewModel as INotifyPropertyChanged;
            if (_observedConnection != null)
            {
                _observedConnection.PropertyChanged += OnConnectionPropertyChanged;
            }

            // Raised before loading, so bindings to the connection refresh before the rows are
            // reloaded.
            RaisePropertyChanged(nameof(ConnectionViewModel));
            LoadData();
        }

        /// <summary>
        /// The settings and the marking template do not change what is read from the source.
        /// </summary>
        private void OnConnectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IConnectionViewModel.Settings) ||
                e.PropertyName == nameof(IConnectionViewModel.MarkingDocumentTemplate))
            {
                return;
            }

            LoadData();
            // Published after LoadData, so the wizard receives the validity of the source as it
            // was just read.
            _eventAggregator.GetEvent<ConnectionSettingsUpdatedEvent>().Publish(IsValid);
        }

        /// <summary>
        /// A source that no connector reads gives no rows and an invalid step.
        /// </summary>
        private void LoadData()
        {
            var result = _dataSourceReader.Process(ConnectionViewModel);

            // Both lists are emptied before filling, so rows never pile up across loads, and a
            // null result leaves them empty.
            Rows.Clear();
            Columns.Columns.Clear();
            if (result != null)
            {
                Rows.AddRange(result.Data);
                Columns.Columns.AddRange(result.ColumnNames.Select(e => (IColumnViewModel)new RadColumnViewModel(e)));
            }

            // The step's validity comes from the reader's result, not from the row count.
            IsValid = result?.IsValid ?? false;
            // A result that is valid but holds zero rows still sets IsDataConsistent false and
            // shows the error.
            IsDataConsistent = Rows.Count > 0;
        }
    }
}
