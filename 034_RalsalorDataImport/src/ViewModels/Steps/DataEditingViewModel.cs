/*
 * Drives the wizard step where imported rows are shown in a grid and extra columns are built from
 * parts and appended to every row. Parts are either source columns or constant text. Assigning the
 * import context reads the source into Rows, the grid columns and the list of pickable parts, then
 * replays any extra columns already stored in the context. NewColumnName and NewColumnParts form
 * the editor. A change to the parts or the grid view regenerates a ten-row preview, and the create
 * command either adds a column or rewrites the one loaded by the edit command. Bulk edits run
 * under _lock with _refreshLock set, so the preview is rebuilt once at the end.
 */
using Prism.Commands;
using Prism.Events;
using Ralsalor.DataImport.Events;
using Ralsalor.DataImport.Properties;
using Ralsalor.DataImport.Service;
using Ralsalor.DataImport.View.Behavior;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Views.Behavior;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using DataRow = Ralsalor.Business.Model.DataReaders.DataRow;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public class DataEditingViewModel : DataImportStepViewModelBase, IDataEditingViewModel, IDataTemplateNameProvider, IDisposable
    {
        public override string DataTemplateName { get { return "DataEditingTemplate"; } }

        private readonly IDataSourceReader _dataSourceReader;
        private readonly IRadGridViewStateService _radGridViewStateService;
        private readonly IGenerateColumnDataService _generateColumnDataService;
        private readonly IEventAggregator _eventAggregator;
        private readonly object _lock;

        private ColumnContext _columnContext;
        /// <summary>
        /// True while a method refills NewColumnParts or the grid in several steps. GeneratePreview
        /// returns early then, so the CollectionChanged events raised along the way don't each
        /// rebuild the preview. Callers set it inside lock (_lock) and call GeneratePreview once
        /// after clearing it.
        /// </summary>
        private bool _refreshLock;

        private string _newColumnName;
        private readonly DelegateCommand<IDataEditorColumnViewModel> _removeExpressionElement;

        public DataEditingViewModel(IDataSourceReader dataSourceReader, IRadGridViewStateService radGridViewStateService,
            IGenerateColumnDataService generateColumnDataService, IEventAggregator eventAggregator)
        {
            _dataSourceReader = dataSourceReader;
            _radGridViewStateService = radGridViewStateService;
            _generateColumnDataService = generateColumnDataService;
            _eventAggregator = eventAggregator;
            // A part's text or padding change publishes this event. The subscription holds the
            // handler weakly (the false argument), and the IsAlive filter lets it run only while
            // this step is visible.
            _eventAggregator.GetEvent<ColumnEditorSettingsUpdatedEvent>()?.Subscribe(e => GeneratePreview(), ThreadOption.PublisherThread, false, IsAlive);
            RowsViewModel = new QueryableCollectionView(Rows);
            _availableColumns = new ObservableCollection<IDataEditorColumnViewModel>();
            NewColumnParts = new ObservableCollection<IDataEditorColumnViewModel>();

            NewColumnParts.CollectionChanged += NewColumnParts_CollectionChanged;
            // Sorting or filtering the grid view changes which rows the preview is computed from,
            // so the view shares the handler with the parts collection.
            RowsViewModel.CollectionChanged += NewColumnParts_CollectionChanged;
            _newColumnPreview = new ObservableCollection<string>();

            _columnsViewModel = new RadColumnsViewModel(this);
            _lock = new object();
            
            CreateNewColumn = new DelegateCommand(DoCreateColumn, CanDoCreateColumn);
            EditColumnCommand = new DelegateCommand<ColumnContext>(DoEditColumn);
            DeleteColumnCommand = new DelegateCommand<ColumnContext>(DoDeleteColumn);
            _removeExpressionElement = new DelegateCommand<IDataEditorColumnViewModel>(RemoveNewExpressionElement);

            StepNo = 2;
            Title = Resources.DataImportStep2Title;
            Description = Resources.DataImportStep2Description;
        }

        private void RemoveNewExpressionElement(IDataEditorColumnViewModel element)
        {
            NewColumnParts.Remove(element);
        }

        public DelegateCommand<IDataEditorColumnViewModel> RemoveExpressionElement { get { return _removeExpressionElement; } }

        private void DoDeleteColumn(ColumnContext columnContext)
        {
            // Only a dynamic column bound to this exact context is matched. Positions in
            // Columns.Columns match positions in each row's Data, so the same index is removed
            // from both.
            var columnModel = Columns.Columns.Cast<IEditableRadColumnViewModel>().FirstOrDefault(e => e.IsDynamic && e.ColumnContext == columnContext);

            var columnsCollection = Columns.Columns.ToList();
            var columnIndex = Columns.Columns.IndexOf(columnModel);
            // A result of 0 or -1 (no match) leaves the grid and rows untouched, yet the context
            // is still dropped from AdditionalColumns below.
            if (columnIndex > 0)
            {
                columnsCollection.RemoveAt(columnIndex);

                Columns.Columns.Clear();
                Columns.Columns.AddRange(columnsCollection);

                foreach (var dataRow in Rows)
                {
                    dataRow.Data.RemoveAt(columnIndex);
                }
            }
            DataImportContext.AdditionalColumns.Remove(columnContext);
        }

        /// <summary>
        /// Loads an existing extra column into the editor, copying its name and parts while
        /// _refreshLock suppresses per-item previews. Remembering the context makes the next create
        /// command update this column instead of adding a new one.
        /// </summary>
        private void DoEditColumn(ColumnContext columnContext)
        {
            lock (_lock)
            {
                _refreshLock = true;
                NewColumnName = columnContext.Name;
                NewColumnParts.Clear();
                foreach (var data in GetDataColumnParts(columnContext.Format))
                {
                    NewColumnParts.Add(data);
                }

                _columnContext = columnContext;

                _refreshLock = false;
            }
            GeneratePreview();
        }

        private bool CanDoCreateColumn()
        {
            return !string.IsNullOrEmpty(NewColumnName) && NewColumnParts.Any();
        }

        private void DoCreateColumn()
        {
            lock (_lock)
            {
                _refreshLock = true;
                if (_columnContext != null)
                {
                    _columnContext.Name = NewColumnName;
                    // The format is copied part by part into the context's own list, because
                    // SetDefaultNewColumnName below clears NewColumnParts. The part objects
                    // themselves are shared.
                    _columnContext.Format.Clear();
                    foreach (var columnParts in NewColumnParts)
                    {
                        _columnContext.Format.Add(columnParts);
                    }

                    var columnModel = Columns.Columns.Cast<IEditableRadColumnViewModel>().FirstOrDefault(e => e.ColumnContext == _columnContext);
                    if (columnModel != null)
                    {
                        columnModel.SetHeader(_columnContext.Name);
                        var index = Columns.Columns.IndexOf(columnModel);
                        // Values are regenerated for all rows in Rows order and written over the
                        // cells at the column's position, so row i receives value i.
                        var data = _generateColumnDataService.GeneratePreviewFor(GetDataColumnParts(_columnContext.Format), Rows, Rows.Count);
                        for (var i = 0; i < data.Count; i++)
                        {
                            Rows[i].Data[index] = data[i];
                        }

                    }
                    else
                    {
                        DataImportContext.AdditionalColumns.Add(_columnContext);
                        InnerAddNewColumn(_columnContext);
                    }
                    _columnContext = null;
                }
                else
                {
                    // ToList snapshots the parts, so the new column keeps them after
                    // SetDefaultNewColumnName clears NewColumnParts.
                    var column = new ColumnContext(NewColumnName, NewColumnParts.ToList());
                    DataImportContext.AdditionalColumns.Add(column);
                    InnerAddNewColumn(column);
                }
                SetDefaultNewColumnName();
                _refreshLock = false;
            }
            GeneratePreview();
        }

        /// <summary>
        /// The column and one generated value per row are both appended at the end. This keeps grid
        /// positions and Data positions aligned for later index-based updates and deletes.
        /// </summary>
        private void InnerAddNewColumn(ColumnContext columnContext)
        {
            Columns.Columns.Add(new EditableRadColumnViewModel(this, columnContext));
            var data = _generateColumnDataService.GeneratePreviewFor(GetDataColumnParts(columnContext.Format), Rows, Rows.Count);
            for (var i = 0; i < data.Count; i++)
            {
                Rows[i].Data.Add(data[i]);
            }
        }

        private IList<IDataEditorColumnViewModel> GetDataColumnParts(IEnumerable<IDataEditorColumnViewModel> columnParts)
        {
            // Keeps parts that refer to an existing source column, plus constant text parts (Index
            // -1). AvailableColumns holds one entry per source column and the text entry, so Count
            // - 1 is the number of source columns. With 3 source columns it holds 4 entries:
            // indexes 0 to 2 and -1 pass, while 3 is dropped. Source columns come first in the
            // grid, so parts with Index above zero are renamed in place to the header at that grid
            // position. ToList forces those renames to run.
            return columnParts.Where(e => e.Index < AvailableColumns.Count - 1)
                .Select(e =>
                {
                    if (e.Index > 0)
                    {
                        e.Name = Columns.Columns[e.Index].Header;
                    }

                    return e;
                })
                .ToList();
        }

        public DelegateCommand CreateNewColumn { get; }

        private void NewColumnParts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            GeneratePreview();
            CreateNewColumn.RaiseCanExecuteChanged();
        }

        private void GeneratePreview()
        {
            lock (_lock)
            {
                // Returns while a bulk update is running, because the caller regenerates once
                // afterwards. The lock is re-entrant on the same thread, so calls made from inside
                // another locked method don't block.
                if (_refreshLock) return;
                _newColumnPreview.Clear();
                // Uses rows in grid view order, so sort and filter apply, and produces at most 10
                // values.
                _newColumnPreview.AddRange(_generateColumnDataService.GeneratePreviewFor(NewColumnParts, RowsViewModel.Cast<DataRow>().ToList(), 10));
            }
        }

        public DelegateCommand<ColumnContext> EditColumnCommand { get; }
        public DelegateCommand<ColumnContext> DeleteColumnCommand { get; }

        private QueryableCollectionView _rowsViewModel;
        public QueryableCollectionView RowsViewModel 
        { 
            get { return _rowsViewModel; }
            private set { _rowsViewModel = value; }
        }

        private readonly IColumnsViewModel _columnsViewModel;
        public IColumnsViewModel Columns { get { return _columnsViewModel; } }

        private readonly ObservableCollection<IDataEditorColumnViewModel> _availableColumns;
        public ObservableCollection<IDataEditorColumnViewModel> AvailableColumns { get { return _availableColumns; } }

        private ObservableCollection<IDataEditorColumnViewModel> _newColumnParts;
        public ObservableCollection<IDataEditorColumnViewModel> NewColumnParts 
        { 
            get { return _newColumnParts; } 
            set { _newColumnParts = value; }
        }

        private readonly ObservableCollection<string> _newColumnPreview;
        public ObservableCollection<string> NewColumnPreview
        {
            get { return _newColumnPreview; }
        }
        public string NewColumnName
        {
            get { return _newColumnName; }
            set
            {
                if (value == _newColumnName) return;
                _newColumnName = value;
                RaisePropertyChanged();
                CreateNewColumn.RaiseCanExecuteChanged();
            }
        }

        private void FillGridData()
        {
            lock (_lock)
            {
                _refreshLock = true;
                // Columns are filled before AvailableColumns, which is built from them.
                // AvailableColumns is filled before the stored extra columns are replayed, since
                // GetDataColumnParts filters parts by AvailableColumns.Count.
                var data = _dataSourceReader.Process(DataImportContext.Connection);
                Rows.Clear();
                Rows.AddRange(data.Data);
                Columns.Columns.Clear();
                Columns.Columns.AddRange(data.ColumnNames.Select(e => new EditableRadColumnViewModel(e)));
                AvailableColumns.Clear();
                AvailableColumns.AddRange(LoadAvailableColumns(Columns.Columns));
                foreach (var columnContext in DataImportContext.AdditionalColumns)
                {
                    InnerAddNewColumn(columnContext);
                }
                SetDefaultNewColumnName();
                _refreshLock = false;
                GeneratePreview();
            }
        }

        private void SetDefaultNewColumnName()
        {
            // Numbers the suggestion after the current column count: with 5 columns, the format
            // receives 6. Clearing the parts starts a fresh expression.
            NewColumnName = string.Format(CultureInfo.CurrentCulture, DataImport.Properties.Resources.NewColumnNameFormat, Columns.Columns.Count + 1);
            NewColumnParts.Clear();
        }

        private IEnumerable<DataEditorColumnViewModel> LoadAvailableColumns(IEnumerable<IColumnViewModel> columnViewModels)
        {
            // Only static source columns become parts, each indexed by its position among them.
            // The constant text entry with Index -1 is appended last and is the only part that
            // accepts typed text.
            var elements = columnViewModels.Cast<IRadColumnViewModel>()
                .Where(e => !e.IsDynamic)
                .Select((e, i) => new DataEditorColumnViewModel(e.Header, i, false, DataEditorColumnType.DataColumn, _eventAggregator))
                .ToList();

            elements.Add(new DataEditorColumnViewModel(Resources.TextColumnHeading, -1, true, DataEditorColumnType.ConstStringColumn, _eventAggregator));

            return elements;
        }

        protected override void AfterSetContext()
        {
            base.AfterSetContext();
            FillGridData();
        }

        /// <summary>
        /// Reapplies the sort and filter descriptors stored in the context to the grid view,
        /// matched against the current column models.
        /// </summary>
        public void LoadState()
        {
            var columnModels = Columns.Columns.Cast<IEditableRadColumnViewModel>().ToList();

            _radGridViewStateService.LoadSortState(RowsViewModel.SortDescriptors, columnModels, DataImportContext.SortDescriptors);
            _radGridViewStateService.LoadColumnFiltersState(RowsViewModel.FilterDescriptors, columnModels, DataImportContext.FilterDescriptors);
        }

        public override void UpdateContext()
        {
            base.UpdateContext();
            // Writes the view's current sort and filter descriptors back to the context;
            // SetContext calls UpdateContext on the step being left.
            DataImportContext.SortDescriptors = _radGridViewStateService.GetSortState(RowsViewModel.SortDescriptors.Cast<ColumnSortDescriptor>().ToList());
            DataImportContext.FilterDescriptors = _radGridViewStateService.GetColumnFiltersState(RowsViewModel.FilterDescriptors);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(disposing: true);
        }

        /// <summary>
        /// Runs once: it unhooks both collection handlers and disposes the grid view. The
        /// aggregator subscription is not removed here; it is held weakly and gated by IsAlive.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                NewColumnParts.CollectionChanged -= NewColumnParts_CollectionChanged;
                RowsViewModel.CollectionChanged -= NewColumnParts_CollectionChanged;


                RowsViewModel.Dispose();
                RowsViewModel = null;
            }

            IsDisposed = true;
        }

        private bool _isDisposed;

        public bool IsDisposed
        {
            get { return _isDisposed; }
            private set { _isDisposed = value; }
        }

        /// <summary>
        /// Event filter whose payload is ignored. The handler runs only while the step is visible,
        /// and SetContext turns that off when another step takes over.
        /// </summary>
        private bool IsAlive(bool arg)
        {
            return IsVisible;
        }

        #endregion IDisposable implementation
    }
}
