/*
 * Loads a spreadsheet for the import wizard and keeps a filtered preview of its rows. Opening a
 * file lists its sheets and selects the first one; setting SelectedSheet or IsColumnNameInFirstRow
 * reloads the sheet, rebuilds the filterable columns and clears the context's column filters. When
 * a ColumnFilterAppliedEvent arrives while this step is active, the filters chosen in the columns
 * are copied into the shared context and the preview is rebuilt through the base FilterRow.
 * UpdateContext hands file name, header option, column names and rows to the context, and
 * UpdateFromContext restores the columns' filters from it. DataImportContext must be set before a
 * sheet loads or a filter event arrives.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Model.DataReaders;
using Ralsalor.Business.Service.DataReaders;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.Factories;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    /// <summary>
    /// First step of the spreadsheet import: picks the file and its sheet, reads the sheet's rows
    /// (the first row as column names if asked) and offers a filter on the values of each column.
    /// The preview shows the rows that pass the filters.
    /// </summary>
    public class NewDocumentWithExcelFileImportLoadFileStepViewModel : NewDocumentWithExcelFileImportStepViewModelBase,
        INewDocumentWithExcelFileImportStepViewModel
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IExcelDataService _excelDataService;
        private readonly ILocalStorageWrapper _localStorageWrapper;
        private readonly IFilterableColumnsViewModelFactory _filterableColumnsViewModelFactory;

        private string _fileName;
        private string _selectedSheet;
        private bool _isColumnNameInFirstRow;
        /// <summary>
        /// Data rows of the loaded sheet, without the first row when it serves as column names; an
        /// empty list when nothing is loaded.
        /// </summary>
        private IList<IDataRow> _sheetRows = new List<IDataRow>();
        /// <summary>
        /// Column names belonging to _sheetRows; the filterable columns are built from both.
        /// </summary>
        private IList<string> _columnNames = new List<string>();
        private IColumnsViewModel _columns;

        public NewDocumentWithExcelFileImportLoadFileStepViewModel(IEventAggregator eventAggregator,
            IInteractionViewModel interactionViewModel, IExcelDataService excelDataService,
            ILocalStorageWrapper localStorageWrapper, IFilterableColumnsViewModelFactory filterableColumnsViewModelFactory)
            : base(eventAggregator)
        {
            _interactionViewModel = interactionViewModel;
            _excelDataService = excelDataService;
            _localStorageWrapper = localStorageWrapper;
            _filterableColumnsViewModelFactory = filterableColumnsViewModelFactory;

            // Created once and only cleared and refilled afterwards, so bindings keep the same
            // collection objects.
            Sheets = new ObservableCollection<string>();
            PreviewRows = new ObservableCollection<IDataRow>();
            SelectFileCommand = new DelegateCommand(SelectFile);

            // The handler ignores the event while this step is not active.
            eventAggregator.GetEvent<ColumnFilterAppliedEvent>().Subscribe(OnColumnFilterApplied);
        }

        public byte StepNumber => 1;

        public string Title => Resources.FileLoadStepTitle;

        public string Description => Resources.FileLoadStepDescription;

        public DelegateCommand SelectFileCommand { get; }

        public string FileName
        {
            get => _fileName;
            private set => SetProperty(ref _fileName, value);
        }

        public ObservableCollection<string> Sheets { get; }

        /// <summary>
        /// Choosing a sheet reads its rows.
        /// </summary>
        public string SelectedSheet
        {
            get => _selectedSheet;
            // SetProperty runs LoadSheet only when the value changes, so choosing the same sheet
            // again does not reload it.
            set => SetProperty(ref _selectedSheet, value, LoadSheet);
        }

        public bool IsColumnNameInFirstRow
        {
            get => _isColumnNameInFirstRow;
            // Toggling reloads the sheet, because the first row moves between the data and the
            // column names.
            set => SetProperty(ref _isColumnNameInFirstRow, value, LoadSheet);
        }

        public IColumnsViewModel Columns
        {
            get => _columns;
            private set => SetProperty(ref _columns, value);
        }

        public ObservableCollection<IDataRow> PreviewRows { get; }

        private void SelectFile()
        {
            var notification = new SelectFileNotification
            {
                Filter = Resources.OpenExcelFileFilter
            };

            // The callback is empty: the outcome is read from the notification afterwards, so
            // Result and FileName must be filled by the time ShowFileDialog returns.
            _interactionViewModel.ShowFileDialog(notification, _ => { });

            // A cancelled or closed dialog leaves Result false or null, and the step keeps its
            // current file.
            if (!notification.Result.GetValueOrDefault())
            {
                return;
            }

            OpenFile(notification.FileName);
        }

        /// <summary>
        /// Lists the sheets of the file and reads the first one; a file that is no spreadsheet
        /// leaves the step empty.
        /// </summary>
        public void OpenFile(string fileName)
        {
            IList<string> sheetNames;
            // The stream is closed here; LoadSheet opens the file again for the sheet's data.
            using (var stream = _localStorageWrapper.File.OpenStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                sheetNames = _excelDataService.GetSheetNamesFor(stream);
            }

            // Cleared even when the new file yields no sheet names, so no data of the earlier file
            // remains.
            Clear();
            if (sheetNames == null)
            {
                // Clear does not ask the wizard to re-check its commands, so this path does; the
                // other path does so through LoadSheet.
                RefreshParentCommands();
                return;
            }

            // FileName must be set before SelectedSheet, because LoadSheet reads nothing while
            // FileName is empty. Clear nulled the selection, so the first sheet counts as a change
            // and loads; with no sheets the selection stays null and nothing loads.
            FileName = fileName;
            Sheets.AddRange(sheetNames);
            SelectedSheet = Sheets.FirstOrDefault();
        }

        private void LoadSheet()
        {
            // Reset first, so a missing file or sheet or an invalid result leaves empty rows and
            // names.
            _sheetRows = new List<IDataRow>();
            _columnNames = new List<string>();

            if (!string.IsNullOrEmpty(FileName) && !string.IsNullOrEmpty(SelectedSheet))
            {
                IDataResult result;
                using (var stream = _localStorageWrapper.File.OpenStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    result = _excelDataService.GetSingleSheetDataFor(stream, SelectedSheet);
                }

                if (result.IsValid)
                {
                    // With the header option, a sheet of 5 rows gives 4 data rows and the first
                    // row's cells as names; without it, all 5 rows and the names the service
                    // reports.
                    _sheetRows = IsColumnNameInFirstRow ? result.Data.Skip(1).ToList() : result.Data.ToList();
                    // The Count check keeps an empty sheet from indexing row 0 and falls back to
                    // the service's names.
                    _columnNames = IsColumnNameInFirstRow && result.Data.Count > 0
                        ? result.Data[0].RowData.ToList()
                        : result.ColumnNames.ToList();
                }
            }

            // New rows bring new columns, so filters of the earlier rows are dropped.
            DataImportContext.Options.ColumnFilters.Clear();
            // The factory builds the columns from the current rows and names, even when both are
            // empty.
            Columns = _filterableColumnsViewModelFactory.CreateFor(_sheetRows, _columnNames);
            RefreshPreview();
        }

        private void OnColumnFilterApplied()
        {
            if (!IsActive)
            {
                return;
            }

            // Filters go into the context first, because FilterRow in RefreshPreview reads them
            // from there.
            UpdateColumnFilters();
            RefreshPreview();
        }

        private void UpdateColumnFilters()
        {
            // Rebuilt from scratch each time and holding only columns with at least one selected
            // value, so a column with no selection does not filter.
            DataImportContext.Options.ColumnFilters.Clear();
            // With Columns null no column is visited, and the context ends with no filters.
            foreach (var column in Columns?.Columns.OfType<IFilterableColumnViewModel>() ?? Enumerable.Empty<IFilterableColumnViewModel>())
            {
                if (column.SelectedFilters.Count > 0)
                {
                    DataImportContext.Options.ColumnFilters.Add(new ExcelColumnFilter(column.Index, column.SelectedFilters.ToList()));
                }
            }
        }

        private void RefreshPreview()
        {
            PreviewRows.Clear();
            // A row passes when its cell in every filtered column is among that column's selected
            // values; with filter {column 2: A, B} a row holding C there is dropped, and with no
            // filters every row shows.
            PreviewRows.AddRange(_sheetRows.Where(FilterRow));
            RefreshParentCommands();
        }

        public void UpdateContext()
        {
            // Filters are captured again so the context matches the columns even if no filter
            // event was handled.
            UpdateColumnFilters();
            // The lists passed on are new copies, so a later reload here does not change the lists
            // the context holds.
            DataImportContext.FileName = FileName;
            DataImportContext.Options.IsColumnNameInFirstRow = IsColumnNameInFirstRow;
            DataImportContext.ColumnNames = _columnNames.ToList();
            DataImportContext.Rows = _sheetRows.ToList();
        }

        /// <summary>
        /// A context that was reset clears the step; otherwise the column filters are shown again.
        /// </summary>
        public void UpdateFromContext()
        {
            // An empty FileName marks a reset context.
            if (string.IsNullOrEmpty(DataImportContext.FileName))
            {
                Clear();
                return;
            }

            // Only the columns' filter state is restored; the file, sheet and rows this step
            // already holds stay as they are.
            foreach (var column in Columns?.Columns.OfType<IFilterableColumnViewModel>() ?? Enumerable.Empty<IFilterableColumnViewModel>())
            {
                column.Initialize(DataImportContext.Options.ColumnFilters);
            }

            RefreshPreview();
        }

        public void Reset()
        {
            Clear();
        }

        private void Clear()
        {
            // The backing fields are written directly so the selection change does not start
            // LoadSheet; the notifications are raised by hand.
            _fileName = null;
            _selectedSheet = null;
            RaisePropertyChanged(nameof(FileName));
            RaisePropertyChanged(nameof(SelectedSheet));
            Sheets.Clear();
            _sheetRows = new List<IDataRow>();
            _columnNames = new List<string>();
            // Null columns are treated as no columns by the filter loops.
            Columns = null;
            PreviewRows.Clear();
        }

        /// <summary>
        /// Valid when at least one row passes the filters.
        /// </summary>
        public override bool Validate()
        {
            // An empty preview, whether from no file, an empty sheet or filters excluding every
            // row, makes the step invalid.
            return PreviewRows.Count > 0;
        }

        public void Initialize(IList<IMedia> medias)
        {
        }
    }
}
