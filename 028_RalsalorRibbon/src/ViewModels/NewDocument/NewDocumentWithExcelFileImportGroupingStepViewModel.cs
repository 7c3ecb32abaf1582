/*
 * Second step of building documents from an imported spreadsheet. The user picks one column to
 * group rows into documents, one column for marker content, and one or more columns that together
 * describe media. Each pick refreshes a preview list drawn from rows that pass the base class's
 * FilterRow, capped at 100 entries, and each change calls RefreshParentCommands. UpdateFromContext
 * loads the picks from the shared DataImportContext and drops any index outside the column range.
 * UpdateContext writes the picks back only when Validate passes, and Reset returns every index to
 * -1 and empties every list.
 */
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Business.Model.DataReaders;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.Events;
using Ralsalor.Ribbon.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
    /// <summary>
    /// NewControlDocumentView'daki excel seçeneği seçildiğinde gelen ekran için ViewModel.
    /// Excel verilerini gruplamakta kullanılacak
    /// </summary>
    public class NewDocumentWithExcelFileImportGroupingStepViewModel : NewDocumentWithExcelFileImportStepViewModelBase, INewDocumentWithExcelFileImportStepViewModel
    {
        /// <summary>
        /// A value of -1 means no column is chosen; Validate treats any negative index as unset.
        /// </summary>
        int columnIndexForDocumentGrouping;
        int columnIndexForMediaDescriptor;
        int columnIndexForMarkerContent;
        /// <summary>
        /// The cap applies after blank values are dropped, and for the grouping preview also after
        /// duplicates are removed and the values are sorted.
        /// </summary>
        private const int PreviewRowCount = 100;

        private readonly ObservableCollection<string> spreadsheetColumnNames;
        private readonly DelegateCommand<int?> addToMediaSelectionDescriptorCommand;
        private readonly DelegateCommand<int?> removeFromMediaSelectionDescriptorCommand;
        private readonly ObservableCollection<int> columnIndexesForMediaSelection;
        private readonly ObservableCollection<string> groupingPreview;
        private readonly ObservableCollection<string> mediaDescriptorPreview;
        private readonly ObservableCollection<string> markerContentPreview;

        public byte StepNumber => 2;

        public string Title => Resources.GroupMarkingsStepTitle;

        public string Description => Resources.GroupMarkingsStepDescription;

        public NewDocumentWithExcelFileImportGroupingStepViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            spreadsheetColumnNames = new ObservableCollection<string>();
            mediaDescriptorPreview = new ObservableCollection<string>();
            columnIndexesForMediaSelection = new ObservableCollection<int>();
            markerContentPreview = new ObservableCollection<string>();
            groupingPreview = new ObservableCollection<string>();
            // The add command is enabled only for a non-null, non-negative index; the remove
            // command has no CanExecute guard and ignores null itself.
            addToMediaSelectionDescriptorCommand = new DelegateCommand<int?>(AddToMediaSelectionDescriptor, NonNegative);
            removeFromMediaSelectionDescriptorCommand = new DelegateCommand<int?>(RemoveFromMediaSelectionDescriptor);
            columnIndexForMarkerContent = -1;
            columnIndexForDocumentGrouping = -1;
            columnIndexForMediaDescriptor = -1;
        }

        public void UpdateContext()
        {
            // If the selection is incomplete, the context is left unchanged and
            // RefreshParentCommands is not called.
            if (!Validate())
                return;

            DataImportContext.ColumnIndexForDocumentGrouping = columnIndexForDocumentGrouping;
            DataImportContext.ColumnIndexForMarkerContent = columnIndexForMarkerContent;
            // ToList creates a new list, so later edits to the observable collection do not alter
            // the context.
            DataImportContext.ColumnIndexesForMediaSelection = ColumnIndexesForMediaSelection.ToList();
            RefreshParentCommands();
        }

        private bool IsValidColumnIndex(int index)
        {
            // With 5 column names, indexes 0 to 4 are valid, while -1 and 5 are rejected.
            return index >= 0 && index < DataImportContext.ColumnNames.Count;
        }

        /// <summary>
        /// Her seviye için datagrid'de gözükecek itemlar bu metod aracılığıyla ayarlanıyor.
        /// </summary>
        public void UpdateFromContext()
        {
            SpreadsheetColumnNames.Clear();
            SpreadsheetColumnNames.AddRange(DataImportContext.ColumnNames);

            // If the stored index is out of range, the current selection is kept rather than being
            // reset to -1.
            if (IsValidColumnIndex(DataImportContext.ColumnIndexForMarkerContent))
                ColumnIndexForMarkerContent = DataImportContext.ColumnIndexForMarkerContent;

            if (IsValidColumnIndex(DataImportContext.ColumnIndexForDocumentGrouping))
                ColumnIndexForDocumentGrouping = DataImportContext.ColumnIndexForDocumentGrouping;

            // The media descriptor column is always cleared here; it only holds the pending pick
            // for the add command and is never written to the context.
            ColumnIndexForMediaDescriptor = -1;
            ColumnIndexesForMediaSelection.Clear();
            // Out-of-range indexes are dropped silently; for example, stored [1, 7] with 5 columns
            // keeps only [1].
            foreach (var indexForMediaSelection in DataImportContext.ColumnIndexesForMediaSelection)
                if(IsValidColumnIndex(indexForMediaSelection))
                    ColumnIndexesForMediaSelection.Add(indexForMediaSelection);

            // The previews are rebuilt explicitly because the setters above only run their refresh
            // callbacks when a value changes, and filling the media list triggers no refresh at
            // all.
            RefreshMediaDescriptorPreview();
            RefreshGroupingPreview();
            RefreshMarkerContentPreview();
            RefreshParentCommands();
        }

        /// <summary>
        /// Girilen item ayarlamalarının defaultlara çekilmesi için bu metod kullanılmakta.
        /// </summary>
        public void Reset()
        {
            ColumnIndexForMarkerContent = -1;
            ColumnIndexForDocumentGrouping = -1;
            ColumnIndexForMediaDescriptor = -1;
            ColumnIndexesForMediaSelection.Clear();
            SpreadsheetColumnNames.Clear();
            GroupingPreview.Clear();
            MarkerContentPreview.Clear();
            MediaDescriptorPreview.Clear();
            RefreshParentCommands();
        }

        /// <summary>
        /// Bu adım için girilen item'ların doğrulaması yapılmakta.
        /// </summary>
        /// <returns>Doğruluk</returns>
        public override bool Validate()
        {
            // All three picks are required. For example, grouping 0, marker content 2 and media
            // [1] is valid, but the same picks with an empty media list are not.
            return columnIndexForMarkerContent >= 0 && columnIndexForDocumentGrouping >= 0
                                                && ColumnIndexesForMediaSelection.Count > 0;
        }

        /// <summary>
        /// Has an empty body, so calling it changes nothing in this step.
        /// </summary>
        public void Initialize(IList<IMedia> medias)
        {
        }

        /// <summary>
        /// ColumnIndexesForMediaSelection'dan item çıkarmak için bu method kullanılmakta.
        /// </summary>
        /// <param name="index">index'd</param>
        private void RemoveFromMediaSelectionDescriptor(int? index)
        {
            if (!index.HasValue)
                return;

            // Only the first occurrence is removed; an index that is not in the list leaves it
            // unchanged.
            ColumnIndexesForMediaSelection.Remove(index.Value);
            RefreshMediaDescriptorPreview();
            RefreshParentCommands();
        }

        /// <summary>
        /// AddToMediaSelectionDescriptor'daki item'ların 0'a eşit ve 0'dan büyük kontrollerini yapar.
        /// </summary>
        /// <param name="index">index'e</param>
        private static bool NonNegative(int? index)
        {
            // Both null and -1 (no column chosen) disable the add command.
            return index.HasValue && index.Value >= 0;
        }

        /// <summary>
        /// ColumnIndexesForMediaSelection'a item eklemek için bu method kullanılmakta.
        /// </summary>
        /// <param name="index">index'e</param>
        private void AddToMediaSelectionDescriptor(int? index)
        {
            if (!index.HasValue)
                return;

            ColumnIndexesForMediaSelection.Add(index.Value);
            // The remove command's enabled state is re-evaluated once the list has grown.
            removeFromMediaSelectionDescriptorCommand.RaiseCanExecuteChanged();
            RefreshMediaDescriptorPreview();
            RefreshParentCommands();
        }

        /// <summary>
        /// Donanım adı olarak seçilen sütunun ismini verir.
        /// </summary>
        public ObservableCollection<string> SpreadsheetColumnNames => spreadsheetColumnNames;

        /// <summary>
        /// Oluşturulacak olan belgeleri gruplandıracak olan sütunun index'ini bulur.
        /// </summary>
        public int ColumnIndexForDocumentGrouping
        {
            get => columnIndexForDocumentGrouping;
            // SetProperty runs RefreshGroupingPreview only when the value actually changes.
            set => SetProperty(ref columnIndexForDocumentGrouping, value, RefreshGroupingPreview);
        }

        /// <summary>
        /// Oluşturulacak belge sayısını belirleyecek medya id'sini içeren sütunun index'ini bulur.
        /// </summary>
        public int ColumnIndexForMediaDescriptor
        {
            get => columnIndexForMediaDescriptor;
            // Changing the pending media column re-evaluates whether the add command is enabled,
            // through CurrentChanged.
            set => SetProperty(ref columnIndexForMediaDescriptor, value, CurrentChanged);
        }

        /// <summary>
        /// markerContent için kullanılan index'i bulur.
        /// </summary>
        public int ColumnIndexForMarkerContent
        {
            get => columnIndexForMarkerContent;
            set => SetProperty(ref columnIndexForMarkerContent, value, RefreshMarkerContentPreview);
        }

        /// <summary>
        /// Markerlara atanacak içeriği içeren sütunu önizlemeden markerContent için gösterir.
        /// </summary>
        private void RefreshMarkerContentPreview()
        {
            MarkerContentPreview.Clear();

            // With an invalid context the preview stays empty, and this path returns without
            // calling RefreshParentCommands.
            if (!DataImportContext.IsValid)
                return;
     
            if (columnIndexForMarkerContent == -1)
            {
                RefreshParentCommands();
                return;
            }

            // Blank values are skipped before Take, so up to 100 non-blank values are shown, with
            // duplicates kept and in row order.
            var items = DataImportContext.Rows.Where(FilterRow).Select(ExtractMarkerContentPreview)
                .Where(e => !string.IsNullOrWhiteSpace(e)).Take(PreviewRowCount);
            
            MarkerContentPreview.AddRange(items);

            RefreshParentCommands();
        }

        private void CurrentChanged()
        {
            addToMediaSelectionDescriptorCommand.RaiseCanExecuteChanged();
            RefreshParentCommands();
        }

        /// <summary>
        /// Medya gruplama önizlemesi için view'deki önizleme sütunundaki önizlemeyi gösteriyor.
        /// </summary>
        private void RefreshGroupingPreview()
        {
            GroupingPreview.Clear();

            // Only -1 counts as unset here.
            if (!DataImportContext.IsValid || columnIndexForDocumentGrouping == -1)
            {
                RefreshParentCommands();
                return;
            }

            // Distinct runs first, then blank values are removed and the rest are sorted. For
            // example, rows "B", "A", "B", "" give ["A","B"].
            var items = DataImportContext.Rows.Where(FilterRow).Select(ExtractGroupingPreview).Distinct()
                .Where(e => !string.IsNullOrWhiteSpace(e)).OrderBy(e => e).Take(PreviewRowCount);

            GroupingPreview.AddRange(items);

            RefreshParentCommands();
        }

        /// <summary>
        /// Medya tanımlayıcıların listesi ile önizleme gösterilmekte.
        /// </summary>
        private void RefreshMediaDescriptorPreview()
        {
            MediaDescriptorPreview.Clear();

            // Any negative index stops the preview. An empty media list passes this check.
            if (!DataImportContext.IsValid || ColumnIndexesForMediaSelection.Any(e => e < 0))
            {
                RefreshParentCommands();
                return;
            }

            // Unlike the other previews, this one neither removes blank values nor sorts them;
            // only duplicates are removed, and order of first appearance is kept.
            var items = DataImportContext.Rows.Where(FilterRow).Select(ExtractMediaDescriptorPreview).Distinct()
                .Take(PreviewRowCount);
            MediaDescriptorPreview.AddRange(items);
            RefreshParentCommands();
        }

        /// <summary>
        /// Donanım tanımlayıcıların eklenmesi için komut.
        /// </summary>
        public DelegateCommand<int?> AddToMediaSelectionDescriptorCommand => addToMediaSelectionDescriptorCommand;

        /// <summary>
        /// Donanım tanımlayıcıların çıkartılması için komut.
        /// </summary>
        public DelegateCommand<int?> RemoveFromMediaSelectionDescriptorCommand => removeFromMediaSelectionDescriptorCommand;

        private string ExtractMarkerContentPreview(IDataRow e)
        {
            // The cell is read directly by column index, so the index must be within the row's
            // RowData.
            return e.RowData[columnIndexForMarkerContent];
        }

        private string ExtractGroupingPreview(IDataRow e)
        {
            return e.RowData[columnIndexForDocumentGrouping];
        }

        /// <summary>
        /// Medya gruplama için sütun idleri.
        /// </summary>
        public ObservableCollection<int> ColumnIndexesForMediaSelection => columnIndexesForMediaSelection;

        /// <summary>
        /// Medya gruplamaları için önizleme listesi.
        /// </summary>
        public ObservableCollection<string> GroupingPreview => groupingPreview;

        /// <summary>
        /// Medya tanımlayıcılarının önizlemesi için listesi.
        /// </summary>
        public ObservableCollection<string> MediaDescriptorPreview => mediaDescriptorPreview;

        /// <summary>
        /// Markerlarin önizlemesi için listesi.
        /// </summary>
        public ObservableCollection<string> MarkerContentPreview => markerContentPreview;

        private string ExtractMediaDescriptorPreview(IDataRow e)
        {
            // The cells are joined in selection order. For example, selected columns [2,0] and a
            // row ["x","y","z"] give "z", the separator, then "x".
            return string.Join(Constants.MultipleMediaIdSeparator,
                ColumnIndexesForMediaSelection.Select(columnIndex => e.RowData[columnIndex]));
        }
    }
}
