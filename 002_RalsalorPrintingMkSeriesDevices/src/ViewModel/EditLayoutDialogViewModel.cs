/*
 * Turns a marker's component settings into a grid of cell buttons and splitters for a
 * layout-editing dialog. The user can add, remove, resize, merge, split and retype cells and
 * change margins and marker length, and the result is finally published as a layout-change
 * command. Initialize must run first, because it supplies the frame settings, media, component
 * settings list and navigator that the other members read. Each editing action passes the shared
 * settings list, media code, media height and current side to a settings service or cell-type
 * converter, then rebuilds the row and column definitions and the cell view models from that same
 * list. Cell buttons report hover and selection back through callbacks, which drive header
 * highlighting, cell selectability and command availability.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Navigator;
using Ralsalor.Printing.MkSeriesDevices.Properties;
using Ralsalor.Printing.MkSeriesDevices.Services;
using Ralsalor.Printing.MkSeriesDevices.Services.CellContentGenerators;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>
    /// Holds the state of one dialog session; the selection is not stored here but read from the
    /// cell button view models each time it is queried.
    /// </summary>
    [CLSCompliant(false)]
    public class EditLayoutDialogViewModel : NotificationObject, IEditLayoutDialogViewModel
    {
        /// <summary>
        /// Lower bounds checked by CanAddColumn and CanAddRow: a new column or row is refused when
        /// spreading the usable width or height over one more track would make each track smaller
        /// than this.
        /// </summary>
        private const decimal MinColumnWidthMm = 2;
        private const decimal MinRowHeightMm = 2;

        private readonly IMarkerComponentSettingsService _markerComponentSettingsService;
        private readonly IComponentsToGridService _componentsToGridService;
        private readonly IEventAggregator _eventAggregator;
        private readonly Func<IChangeTemplateLayout> _createChangeTemplateCommand;
        /// <summary>
        /// Frame settings taken from the component list in Initialize; they supply rows, columns,
        /// width and margins, and ApplyNewLayout writes their width when auto width is on.
        /// </summary>
        private IFrameSettings _frameSettings;
        private IDynamicGridColumn[] _gridColumns;
        /// <summary>
        /// Side of the marker being edited; starts at the front and changes only through
        /// SideChanged. It selects both the row and column set and which component settings become
        /// cells.
        /// </summary>
        private int _area = MarkerArea.Front;
        private INavigatorViewModelCore _navigatorViewModel;
        private IDynamicGridRow[] _gridRows;
        private readonly IMarkerComponentsPositionCalculator _componentsPositionCalculator;
        private ILayoutGridButtonViewModel _lastCellHovered;
        private bool _autoWidth;
        /// <summary>
        /// Bound cell collection; CreateGridContent replaces it as a whole instead of editing it,
        /// so the view gets one change notification per rebuild.
        /// </summary>
        private ObservableCollection<ILayoutGridCellViewModel> _layoutCells;
        private readonly ICellContentGenerator[] _cellContentGenerators;
        private Thickness _markerMargins;
        /// <summary>
        /// Media type code read in Initialize and passed to every settings service call; it is null
        /// when any link in the media chain is missing.
        /// </summary>
        private string _mediaCode;
        private bool _canChangeMargins;
        /// <summary>
        /// Marker width taken from the first selected marker controller, set only in Initialize
        /// when auto width is on; MaxLeftRightMargins uses it in place of MarkerLengthInMm.
        /// </summary>
        private decimal _autoMarkerWidthInMm;
        /// <summary>
        /// Backing value for MarkerLengthInMm; Initialize fills it directly from the frame width,
        /// so no length change is sent to the service at start-up.
        /// </summary>
        private decimal _markerLengthInMm;

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "MefWorks")]
        public EditLayoutDialogViewModel(IMarkerComponentSettingsService markerComponentSettingsService, IComponentsToGridService componentsToGridService, IEventAggregator eventAggregator, Func<IChangeTemplateLayout> createChangeTemplateCommand, IMarkerComponentsPositionCalculator componentsPositionCalculator, ICellTypeConverter[] cellTypeConverters, ICellContentGenerator[] cellContentGenerators)
        {
            GridCells = new List<ILayoutGridCellViewModel>();
            LayoutCells = new ObservableCollection<ILayoutGridCellViewModel>();
            _markerComponentSettingsService = markerComponentSettingsService;
            _componentsToGridService = componentsToGridService;
            _eventAggregator = eventAggregator;
            _createChangeTemplateCommand = createChangeTemplateCommand;
            _componentsPositionCalculator = componentsPositionCalculator;
            CellTypeConverters = cellTypeConverters;
            _cellContentGenerators = cellContentGenerators;

            // Commands with a CanExecute predicate are re-queried by explicit
            // RaiseCanExecuteChanged calls after edits and selection changes; the mouse-enter and
            // side commands are always enabled.
            ApplyNewLayoutCommand = new DelegateCommand(ApplyNewLayout, CanApplyNewLayout);
            ColumnHeaderMouseEnterCommand = new StructDelegateCommand<int>(ColumnHeaderMouseEnter, (i) => true);
            RowHeaderMouseEnterCommand = new StructDelegateCommand<int>(RowHeaderMouseEnter, (i) => true);

            AddColumnAfterCommand = new StructDelegateCommand<int>(AddColumnAfter, CanAddColumn);
            AddColumnBeforeCommand = new StructDelegateCommand<int>(AddColumnBefore, CanAddColumn);
            RemoveColumnCommand = new StructDelegateCommand<int>(RemoveColumn, CanRemoveColumn);
            AddRowAfterCommand = new StructDelegateCommand<int>(AddRowAfter, CanAddRow);
            AddRowBeforeCommand = new StructDelegateCommand<int>(AddRowBefore, CanAddRow);
            RemoveRowCommand = new StructDelegateCommand<int>(RemoveRow, CanRemoveRow);
            MergeSelectedCellsCommand = new DelegateCommand(MergeCells, CanMergeCells);
            SplitSelectedCellsCommand = new DelegateCommand(SplitCells, CanSplitCells);
            ChangeSelectedCellsTypeCommand = new DelegateCommand<ICellTypeConverter>(ChangeCellsType, CanChangeCellType);
            SideChangedCommand = new StructDelegateCommand<int>(SideChanged, (i) => true);
        }

        public string ShapeDescription
        {
            get
            {
                // Null-safe, so it returns null until Initialize has supplied a media.
                return DocumentMedia?.MediaDimension.ShapeDescription;
            }
        }

        public string OverlayDescription
        {
            get
            {
                // Non-null only when the media dimension is a ladder dimension; any other
                // dimension type gives null.
                return (DocumentMedia.MediaDimension as ILadderMediaDimension)?.OverlayDescription;
            }
        }

        /// <summary>
        /// False for ladder media, as set in Initialize.
        /// </summary>
        public bool CanChangeMargins
        {
            get => _canChangeMargins;
            set
            {
                _canChangeMargins = value;
                RaisePropertyChanged(() => CanChangeMargins);
            }
        }

        public ObservableCollection<ILayoutGridCellViewModel> LayoutCells
        {
            get => _layoutCells;
            set
            {
                _layoutCells = value;
                RaisePropertyChanged(() => LayoutCells);
            }
        }

        public IDynamicGridRow[] GridRows
        {
            [DebuggerStepThrough]
            get => _gridRows;

            set
            {
                // Equals on arrays compares references, so any newly built array raises the
                // notification even when its contents are equal; GridColumns behaves the same way.
                if (Equals(value, _gridRows))
                    return;

                _gridRows = value;
                RaisePropertyChanged(() => GridRows);
            }
        }
        public IDynamicGridColumn[] GridColumns
        {
            [DebuggerStepThrough]
            get => _gridColumns;

            set
            {
                if (Equals(value, _gridColumns))
                    return;

                _gridColumns = value;
                RaisePropertyChanged(() => GridColumns);
            }
        }

        /// <summary>
        /// Auto width (frame width 0) puts no limit on columns. Otherwise the width minus the left
        /// margin on both sides is spread over one more column. For example, width 50 with margin 5
        /// leaves 40: 19 columns allow a 20th (40/20 = 2), but 20 columns block a 21st (40/21 ≈
        /// 1.9).
        /// </summary>
        private bool CanAddColumn(int? columnNumber)
        {
            if (_frameSettings.Width == 0)
                return true;

            return (_frameSettings.Width - (_frameSettings.MarginLeftInMm * 2)) / (GridColumns.Length + 1) >= MinColumnWidthMm;
        }

        /// <summary>
        /// Same rule as CanAddColumn for height, using MediaHeight and the top margin on both
        /// sides; e.g. height 12 with margin 1 leaves 10, which allows at most 5 rows (10/5 = 2).
        /// </summary>
        private bool CanAddRow(int? rowNumber)
        {
            return (MediaHeight - (_frameSettings.MarginTopInMm * 2)) / (GridRows.Length + 1) >= MinRowHeightMm;
        }

        /// <summary>
        /// Switching side changes only _area, and the whole grid is rebuilt from the same settings
        /// list for the other side. A null argument is ignored.
        /// </summary>
        private void SideChanged(int? selectedSide)
        {
            if (!selectedSide.HasValue)
                return;

            _area = selectedSide.Value;

            RefreshGridDefinitions();
        }

        /// <summary>
        /// Leaves the decision to the converter, passing the current selection and the full
        /// settings list.
        /// </summary>
        private bool CanChangeCellType(ICellTypeConverter newType)
        {
            var selectedCellViewModels = SelectedCellViewModels();
            return newType.CanChangeCellType(selectedCellViewModels, MarkerComponentsSettings);
        }

        /// <summary>
        /// The converter changes the selected cells itself. Afterwards the grid is rebuilt and both
        /// cell-type and apply availability are re-queried, because the new cells may differ in
        /// validity.
        /// </summary>
        private void ChangeCellsType(ICellTypeConverter newType)
        {
            var selectedCellViewModels = SelectedCellViewModels();
            newType.ChangeCellType(selectedCellViewModels, MarkerComponentsSettings, MediaHeight, _area, _frameSettings, _navigatorViewModel);

            RefreshGridDefinitions();
            ChangeSelectedCellsTypeCommand.RaiseCanExecuteChanged();
            ApplyNewLayoutCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand<ICellTypeConverter> ChangeSelectedCellsTypeCommand { get; set; }

        public ICellTypeConverter[] CellTypeConverters { get; }

        /// <summary>
        /// Enabled as soon as any selected cell spans more than one row or column.
        /// </summary>
        private bool CanSplitCells()
        {
            return SelectedCellViewModels().Any(z => z.ColumnSpan > 1 || z.RowSpan > 1);
        }

        /// <summary>
        /// Each merged cell in the selection is split at its top-left row and column on the current
        /// side; unmerged cells in the selection are skipped. The grid is rebuilt once, after all
        /// splits.
        /// </summary>
        private void SplitCells()
        {
            foreach (var selectedCell in SelectedCellViewModels().Where(z => z.RowSpan > 1 || z.ColumnSpan > 1))
            {
                GridPosition position = new GridPosition(selectedCell.Row, selectedCell.Column, _area);
                _markerComponentSettingsService.SplitArea(_mediaCode, MarkerComponentsSettings, MediaHeight, position);
            }

            RefreshGridDefinitions();
            SplitSelectedCellsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Merges the bounding box of the selection. For example, cells (1,2), (1,3), (2,2) and
        /// (2,3) give position row 1, column 2 with row span 2 and column span 2. CanMergeCells
        /// ensures a non-empty selection of unmerged cells that fills that box, which Min and Max
        /// need.
        /// </summary>
        private void MergeCells()
        {
            var selectedCellViewModels = SelectedCellViewModels();
            var columnIndex = selectedCellViewModels.Min(z => z.Column);
            var columnSpan = selectedCellViewModels.Max(z => z.Column) - columnIndex + 1;
            var rowIndex = selectedCellViewModels.Min(z => z.Row);
            var rowSpan = selectedCellViewModels.Max(z => z.Row) - rowIndex + 1;

            GridPosition position = new GridPosition(rowIndex, columnIndex, _area);
            _markerComponentSettingsService.MergeArea(_mediaCode, MarkerComponentsSettings, MediaHeight, position, rowSpan,
                columnSpan);

            RefreshGridDefinitions();
            MergeSelectedCellsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Needs at least two selected cells, none of them already merged, that together fill a
        /// full rectangle.
        /// </summary>
        private bool CanMergeCells()
        {
            var selectedCellViewModels = SelectedCellViewModels();
            bool isSelected = selectedCellViewModels.Count > 1;
            bool areAllOriginalCells = selectedCellViewModels.All(z => z.ColumnSpan == 1 && z.RowSpan == 1);
            return isSelected && areAllOriginalCells && IsCellsContinuousRectangle(selectedCellViewModels);
        }

        /// <summary>
        /// Checks that each column of the selection's bounding box holds at least as many selected
        /// cells as the box has rows, and each row at least as many as it has columns. For (0,0),
        /// (0,1), (1,0) the box is 2 by 2 and column 1 holds one cell, so the result is false. Both
        /// loops run to the end even after a failure.
        /// </summary>
        private static bool IsCellsContinuousRectangle(IList<ILayoutGridButtonViewModel> selectedCellViewModels)
        {
            bool isRectangle = true;
            var columnIndex = selectedCellViewModels.Min(z => z.Column);
            var lastColumnIndex = selectedCellViewModels.Max(z => z.Column);
            var columnSpan = lastColumnIndex - columnIndex + 1;
            var rowIndex = selectedCellViewModels.Min(z => z.Row);
            var lastRowIndex = selectedCellViewModels.Max(z => z.Row);
            var rowSpan = lastRowIndex - rowIndex + 1;
            for (int i = columnIndex; i <= lastColumnIndex; i++)
            {
                if (selectedCellViewModels.Count(z => z.Column == i) < rowSpan)
                {
                    isRectangle = false;
                }
            }
            for (int i = rowIndex; i <= lastRowIndex; i++)
            {
                if (selectedCellViewModels.Count(z => z.Row == i) < columnSpan)
                {
                    isRectangle = false;
                }
            }
            return isRectangle;
        }

        /// <summary>
        /// At least one row must remain; CanRemoveColumn applies the same rule to columns.
        /// </summary>
        private bool CanRemoveRow(int? rowNumber)
        {
            return GridRows.Length > 1;
        }

        private bool CanRemoveColumn(int? columnNumber)
        {
            return GridColumns.Length > 1;
        }

        /// <summary>
        /// Removes the given row on the current side through the service, then rebuilds; a null row
        /// number does nothing.
        /// </summary>
        private void RemoveRow(int? rowNumber)
        {
            if (!rowNumber.HasValue)
                return;
            _markerComponentSettingsService.RemoveRow(_mediaCode, MarkerComponentsSettings, MediaHeight, rowNumber.Value, _area);
            RefreshGridDefinitions();
        }

        /// <summary>
        /// The trailing AddRow argument is 0 for the before command and 1 for the after command;
        /// otherwise the two methods are identical. The column methods use the same pairing.
        /// </summary>
        private void AddRowBefore(int? rowNumber)
        {
            if (!rowNumber.HasValue)
                return;

            _markerComponentSettingsService.AddRow(_mediaCode, MarkerComponentsSettings, MediaHeight, rowNumber.Value, _area, 0);
            RefreshGridDefinitions();
        }

        private void AddRowAfter(int? rowNumber)
        {
            if (!rowNumber.HasValue)
                return;

            _markerComponentSettingsService.AddRow(_mediaCode, MarkerComponentsSettings, MediaHeight, rowNumber.Value, _area, 1);
            RefreshGridDefinitions();
        }

        /// <summary>
        /// Full rebuild after any change to the settings, in this order. First the row and column
        /// definitions for the current side are recalculated. CreateGridDefinitions then makes
        /// fresh array copies, so the grid setters raise notifications. Next the cell and splitter
        /// view models are rebuilt, and last the derived strings and total sizes the view binds to
        /// are re-announced.
        /// </summary>
        private void RefreshGridDefinitions()
        {
            CreateDefinitionViewModels();
            CreateGridDefinitions(GridRows, GridColumns);
            CreateGridContent(MarkerComponentsSettings);
            RaisePropertyChanged(() => ColumnsData);
            RaisePropertyChanged(() => RowsData);
            RaisePropertyChanged(() => GridHeight);
            RaisePropertyChanged(() => GridWidth);
        }

        public StructDelegateCommand<int> AddRowAfterCommand { get; }
        public StructDelegateCommand<int> AddRowBeforeCommand { get; }
        public StructDelegateCommand<int> RemoveRowCommand { get; }

        private void RemoveColumn(int? columnNumber)
        {
            if (!columnNumber.HasValue)
                return;

            _markerComponentSettingsService.RemoveColumn(_mediaCode, MarkerComponentsSettings, MediaHeight, columnNumber.Value, _area);
            RefreshGridDefinitions();
        }

        private void AddColumnBefore(int? columnNumber)
        {
            if (!columnNumber.HasValue)
                return;

            _markerComponentSettingsService.AddColumn(_mediaCode, MarkerComponentsSettings, MediaHeight, columnNumber.Value, _area, 0);
            RefreshGridDefinitions();
        }

        private void AddColumnAfter(int? columnNumber)
        {
            if (!columnNumber.HasValue)
                return;

            _markerComponentSettingsService.AddColumn(_mediaCode, MarkerComponentsSettings, MediaHeight, columnNumber.Value, _area, 1);
            RefreshGridDefinitions();
        }

        public StructDelegateCommand<int> RowHeaderMouseEnterCommand { get; set; }

        /// <summary>
        /// Highlights only the hovered row header and clears every column header, since the column
        /// span is 0.
        /// </summary>
        void RowHeaderMouseEnter(int? rowNumber)
        {
            if (rowNumber != null)
            {
                ChangeColumnsAndRowsHeaderActivations(0, 0, rowNumber.Value, 1);
            }
        }

        public StructDelegateCommand<int> AddColumnBeforeCommand { get; }
        public StructDelegateCommand<int> AddColumnAfterCommand { get; }
        public StructDelegateCommand<int> RemoveColumnCommand { get; }

        /// <summary>
        /// Mirror of RowHeaderMouseEnter: one column header is highlighted and all row headers are
        /// cleared.
        /// </summary>
        void ColumnHeaderMouseEnter(int? columnNumber)
        {
            if (columnNumber != null)
            {
                ChangeColumnsAndRowsHeaderActivations(columnNumber.Value, 1, 0, 0);
            }
        }

        /// <summary>
        /// Apply is allowed only with exactly one selected marker controller and every cell button
        /// valid. A missing navigator or controller list yields null, which does not equal 1, so
        /// the result is false.
        /// </summary>
        private bool CanApplyNewLayout()
        {
            return _navigatorViewModel?.SelectedMarkerControllers?.Count == 1 && GridCells.OfType<ILayoutGridButtonViewModel>().All(z => z.IsValid);
        }

        /// <summary>
        /// A fresh command is taken from the factory on each apply. With auto width on, the frame
        /// width is reset to 0 before the command receives the settings. The command is published
        /// on the event aggregator as a RunUndoRedoCommandEvent instead of being executed here.
        /// </summary>
        private void ApplyNewLayout()
        {
            var command = _createChangeTemplateCommand();

            if (AutoWidth)
            {
                _frameSettings.Width = 0;
            }

            command.SetParameters(_navigatorViewModel, MarkerComponentsSettings);
            _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        public StructDelegateCommand<int> ColumnHeaderMouseEnterCommand { get; set; }
        public ILayoutGridButtonViewModel LastCellHovered
        {
            get => _lastCellHovered;
            set
            {
                // The reference check avoids a notification when the same cell is hovered again.
                if (ReferenceEquals(value, _lastCellHovered))
                    return;

                _lastCellHovered = value;
                RaisePropertyChanged(() => LastCellHovered);
            }
        }

        /// <summary>
        /// Gets the title of the dialog
        /// </summary>
        public string Title => Resources.EditLayoutDialogTitle;

        /// <summary>
        /// Gets the Marker components settings.
        /// </summary>
        /// <value>The Marker components settings.</value>
        public IList<IComponentSettings> MarkerComponentsSettings { get; private set; }

        /// <summary>
        /// Gets the document media.
        /// </summary>
        /// <value>The document media.</value>
        public IMedia DocumentMedia { get; private set; }

        /// <summary>
        /// Gets the height of the media.
        /// </summary>
        /// <value>The height of the media.</value>
        public decimal MediaHeight => ((decimal)DocumentMedia.MediaDimension.MediaHeight) / 10;

        /// <summary>
        /// Gets a value indicating whether this instance is double header.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is double header; otherwise, <c>false</c>.
        /// </value>
        public bool IsDoubleHeader { get; private set; }

        /// <summary>
        /// Gets the apply new layout command.
        /// </summary>
        /// <value>The apply new layout command.</value>
        public DelegateCommand ApplyNewLayoutCommand { get; }

        /// <summary>
        /// Gets or sets the grid margins.
        /// </summary>
        /// <value>The grid margins.</value>
        public Thickness MarkerMargins
        {
            get => _markerMargins;
            set
            {
                // Both millimetre properties are derived from this value, so their notifications
                // are raised here as well.
                if (value.Equals(_markerMargins))
                    return;

                _markerMargins = value;
                RaisePropertyChanged(() => MarkerMargins);
                RaisePropertyChanged(() => MarkerLeftRightMarginsInMm);
                RaisePropertyChanged(() => MarkerTopBottomMarginsInMm);
            }
        }

        /// <summary>
        /// Gets or sets the marker left right margins in millimeters.
        /// </summary>
        /// <value>The marker left right margins.</value>
        public decimal MarkerLeftRightMarginsInMm
        {
            get
            {
                // Treats 12 units of Left as one millimetre, the same factor used for the auto
                // marker width, and rounds to quarter millimetres. For example, Left 31 gives
                // 2.583; times 4 is 10.33, rounded to 10, divided by 4 is 2.5. decimal.Round sends
                // midpoints to the even value.
                decimal availableSpaceForLeft = ((decimal)MarkerMargins.Left / 12) * 4;
                return decimal.Round(availableSpaceForLeft) / 4;
            }

            set
            {
                // The comparison is against the rounded current value. The setter stores nothing
                // itself: the service updates the settings, then CreateMarkerMargins reloads
                // MarkerMargins, and this getter reads the new value from there.
                if (MarkerLeftRightMarginsInMm == value)
                    return;

                _markerComponentSettingsService.ChangeMargin(_mediaCode, MarkerComponentsSettings, MediaHeight, value, MarkerTopBottomMarginsInMm);
                RefreshGridDefinitions();
                CreateMarkerMargins();
                // Margins change the cell layout, so merge and split availability is re-queried.
                MergeSelectedCellsCommand.RaiseCanExecuteChanged();
                SplitSelectedCellsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the marker top bottom margins in millimeters.
        /// </summary>
        /// <value>The marker top bottom margins.</value>
        public decimal MarkerTopBottomMarginsInMm
        {
            get
            {
                // Same quarter-millimetre rounding as MarkerLeftRightMarginsInMm, applied to the
                // top margin.
                decimal availableSpaceForLeft = ((decimal)MarkerMargins.Top / 12) * 4;
                return decimal.Round(availableSpaceForLeft) / 4;
            }
            set
            {
                // Works like the left/right setter, passing the current left/right margin
                // unchanged to the service.
                if (MarkerTopBottomMarginsInMm == value)
                    return;

                _markerComponentSettingsService.ChangeMargin(_mediaCode, MarkerComponentsSettings, MediaHeight, MarkerLeftRightMarginsInMm, value);
                RefreshGridDefinitions();
                CreateMarkerMargins();
                MergeSelectedCellsCommand.RaiseCanExecuteChanged();
                SplitSelectedCellsCommand.RaiseCanExecuteChanged();
            }
        }

        public static decimal MinMarkerLength => 6M;

        public static decimal MaxMarkerLength => 4000M;

        public decimal MarkerLengthInMm
        {
            get => _markerLengthInMm;
            set
            {
                if (_markerLengthInMm == value)
                    return;

                // The new length is stored first, so MaxLeftRightMargins, which reads
                // MarkerLengthInMm when auto width is off, already reflects it in the check below.
                _markerLengthInMm = value;

                var code = _mediaCode;
                // A left/right margin larger than the new maximum is reduced before the length
                // changes; e.g. length 30 gives a maximum of 10, so a margin of 12 becomes 10.
                if (MarkerLeftRightMarginsInMm > MaxLeftRightMargins)
                {
                    _markerComponentSettingsService.ChangeMargin(code, MarkerComponentsSettings, MediaHeight, MaxLeftRightMargins, MarkerTopBottomMarginsInMm);
                }
                _markerComponentSettingsService.ChangeMarkerLength(code, MarkerComponentsSettings, MediaHeight, value);
                RefreshGridDefinitions();
                CreateMarkerMargins();
                MergeSelectedCellsCommand.RaiseCanExecuteChanged();
                SplitSelectedCellsCommand.RaiseCanExecuteChanged();
                // The margin limit depends on the length, so its binding is refreshed last.
                RaisePropertyChanged(() => MaxLeftRightMargins);
            }
        }

        /// <summary>
        /// Null-safe colour code, passed to each cell button when the grid content is built.
        /// </summary>
        public string MediaColorCode => DocumentMedia?.Color?.MediaColorCode;

        public string ForegroundColorCode => DocumentMedia.Color.ForegroundColorCode;

        /// <summary>
        /// Must be called before the dialog is used. The first IFrameSettings in the list becomes
        /// the frame, and First throws InvalidOperationException when there is none. The settings
        /// list is kept by reference and handed to the services in later edits.
        /// </summary>
        public void Initialize(IMedia documentMedia, IList<IComponentSettings> componentsSettings, INavigatorViewModelCore navigatorViewModel)
        {
            _frameSettings = componentsSettings.OfType<IFrameSettings>().First();
            // IsDoubleHeader is only ever set to true here; a single-sided frame leaves it
            // unchanged.
            if (_frameSettings is IDoubleSideFrameSettings)
            {
                IsDoubleHeader = true;
            }

            _navigatorViewModel = navigatorViewModel;
            _markerLengthInMm = _frameSettings.Width;
            DocumentMedia = documentMedia;
            _mediaCode = DocumentMedia?.MediaDimension?.MediaType?.Code;
            // True when the media dimension is not a ladder dimension, including when it is
            // missing.
            CanChangeMargins = DocumentMedia?.MediaDimension is ILadderMediaDimension == false;
            // A stored frame width of 0 means auto width.
            AutoWidth = _frameSettings.Width == 0;
            MarkerComponentsSettings = componentsSettings;
            // Order matters: _frameSettings, DocumentMedia and MarkerComponentsSettings must be
            // set before the definitions, content and margins are built from them.
            CreateDefinitionViewModels();
            CreateGridContent(MarkerComponentsSettings);
            CreateMarkerMargins();

            if (AutoWidth)
            {
                // Converted with the same 12-units-per-millimetre factor as the margins, so a view
                // model width of 600 gives 50; any missing link in the chain gives 0.
                _autoMarkerWidthInMm = (navigatorViewModel?.SelectedMarkerControllers?.FirstOrDefault()?.ViewModel?.Width ?? 0) / 12M;
            }
        }

        public bool AutoWidth
        {
            get => _autoWidth;
            set
            {
                if (value == _autoWidth)
                    return;

                _autoWidth = value;
                RaisePropertyChanged(() => AutoWidth);
            }
        }

        /// <summary>
        /// Starts from the front rows and columns. For the back side it switches to the back grid
        /// dimension and the back rows and columns, but only when both the calculated dimension and
        /// the frame settings are double-sided; otherwise the front values stay. The manual-entry
        /// methods are passed to the service as callbacks.
        /// </summary>
        private void CreateDefinitionViewModels()
        {
            var rows = _frameSettings.Rows;
            var columns = _frameSettings.Columns;

            var markerGridDimension = _componentsPositionCalculator.CalculateMarkerGridDimension(MediaHeight, MarkerComponentsSettings, new List<TextModel>(), false, 0);

            if (_area == MarkerArea.Back)
            {
                IDoubleSideMarkerGridDimension doubleDimension = markerGridDimension as IDoubleSideMarkerGridDimension;
                if (doubleDimension != null)
                {
                    IDoubleSideFrameSettings doubleFrameSettings = _frameSettings as IDoubleSideFrameSettings;
                    if (doubleFrameSettings != null)
                    {
                        markerGridDimension = doubleDimension.BackSide;
                        rows = doubleFrameSettings.BackRows;
                        columns = doubleFrameSettings.BackColumns;
                    }
                }
            }

            GridRows = _componentsToGridService.CalculateGridRows(rows, markerGridDimension, MarkerComponentsSettings, RowHeightManuallyEntered);
            GridColumns = _componentsToGridService.CalculateGridColumns(columns, markerGridDimension, MarkerComponentsSettings, ColumnWidthManuallyEntered);
        }

        /// <summary>
        /// Returns IImageSettings when a non-empty selection consists only of image cells;
        /// otherwise it returns IGridComponentSettings, including for an empty selection.
        /// </summary>
        public Type SelectedCellViewModelsType
        {
            get
            {
                var selectedCellViewModels = SelectedCellViewModels();
                if (selectedCellViewModels.Any() && selectedCellViewModels.All(z => z.GridComponentSettings is IImageSettings))
                    return typeof(IImageSettings);

                return typeof(IGridComponentSettings);
            }
        }

        /// <summary>
        /// Selection lives on the button view models, so it is recomputed from GridCells on every
        /// call; splitters are filtered out by type.
        /// </summary>
        public IList<ILayoutGridButtonViewModel> SelectedCellViewModels()
        {
            return GridCells.OfType<ILayoutGridButtonViewModel>().Where(z => z.IsSelected).ToList();
        }

        /// <summary>
        /// Called by each cell button when its selection changes. It updates which cells may be
        /// picked next, then re-queries the selection-dependent commands and the selected type.
        /// </summary>
        public void ButtonSelectionChangedAction()
        {
            UpdateCellSelectability();

            MergeSelectedCellsCommand.RaiseCanExecuteChanged();
            SplitSelectedCellsCommand.RaiseCanExecuteChanged();
            ChangeSelectedCellsTypeCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => SelectedCellViewModelsType);
        }

        /// <summary>
        /// With nothing selected, every cell is selectable. If a merged cell is selected, every
        /// unselected cell becomes unselectable. Otherwise only the selected cells and their
        /// unmerged left, right, upper and lower neighbours with the same Locus stay selectable.
        /// For example, with only (1,1) selected, (1,0), (1,2), (0,1) and (2,1) remain open.
        /// </summary>
        private void UpdateCellSelectability()
        {
            List<ILayoutGridButtonViewModel> lastSelectedCells = new List<ILayoutGridButtonViewModel>();
            List<ILayoutGridButtonViewModel> allCells = LayoutCells.OfType<ILayoutGridButtonViewModel>().ToList();
            List<ILayoutGridButtonViewModel> selectedCells = SelectedCellViewModels().ToList();

            if (selectedCells.Count <= 0)
            {
                allCells.ForEach(x => x.IsSelectable = true);
                return;
            }

            if (selectedCells.Any(x => x.RowSpan > 1 || x.ColumnSpan > 1))
            {
                allCells.Where(x => !x.IsSelected).ForEach(x => x.IsSelectable = false);
                return;
            }

            lastSelectedCells.AddRange(selectedCells);
            foreach (var cell in selectedCells)
            {
                var cells = allCells.Where(x => x.RowSpan == 1 && x.ColumnSpan == 1).ToList();
                // FirstOrDefault yields null at the grid edges and for neighbours that are merged
                // or have another Locus; those nulls are removed below.
                lastSelectedCells.Add(cells.FirstOrDefault(x => x.Row == cell.Row && x.Column == cell.Column - 1 && x.Locus == cell.Locus));
                lastSelectedCells.Add(cells.FirstOrDefault(x => x.Row == cell.Row && x.Column == cell.Column + 1 && x.Locus == cell.Locus));
                lastSelectedCells.Add(cells.FirstOrDefault(x => x.Row == cell.Row - 1 && x.Column == cell.Column && x.Locus == cell.Locus));
                lastSelectedCells.Add(cells.FirstOrDefault(x => x.Row == cell.Row + 1 && x.Column == cell.Column && x.Locus == cell.Locus));
            }
            lastSelectedCells.RemoveAll(x => x == null);

            foreach (var cell in allCells)
            {
                if (lastSelectedCells.Contains(cell))
                    cell.IsSelectable = true;
                else
                    cell.IsSelectable = false;
            }
        }

        /// <summary>
        /// A third of the marker width, rounded to a quarter. For example, length 100 gives 33.33;
        /// times 4 is 133.33, rounded to 133, so the limit is 33.25. With auto width, the width
        /// computed in Initialize is used instead of MarkerLengthInMm.
        /// </summary>
        public decimal MaxLeftRightMargins
        {
            get
            {
                if (AutoWidth)
                {
                    return Math.Round((_autoMarkerWidthInMm / 3) * 4) / 4;
                }

                return Math.Round((MarkerLengthInMm / 3) * 4) / 4;
            }
        }

        /// <summary>
        /// A third of MediaHeight on the same quarter grid; e.g. height 12 gives 4.
        /// </summary>
        public decimal MaxTopBottomMargins => Math.Round(MediaHeight / 3 * 4) / 4;

        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
        private void CreateMarkerMargins()
        {
            // Reloads MarkerMargins from the frame settings through the grid service; its setter
            // raises the millimetre properties only when the Thickness differs.
            MarkerMargins = _componentsToGridService.CalculateGridMargins(_frameSettings);
            RaisePropertyChanged(() => GridHeight);
            RaisePropertyChanged(() => GridWidth);
        }

        /// <summary>
        /// Callback given to each cell button; it highlights the headers that cover the hovered
        /// cell's span.
        /// </summary>
        public void HoveredCellChangedAction(ILayoutGridButtonViewModel layoutGridCellViewModel)
        {
            LastCellHovered = layoutGridCellViewModel;
            ChangeColumnsAndRowsHeaderActivations(layoutGridCellViewModel.Column, layoutGridCellViewModel.ColumnSpan, layoutGridCellViewModel.Row, layoutGridCellViewModel.RowSpan);
        }
        /// <summary>
        /// Activates columns in [activeCol, activeCol + activeColspan), and rows the same way; e.g.
        /// column 2 with span 3 lights columns 2, 3 and 4. A span of 0 deactivates every header on
        /// that axis.
        /// </summary>
        private void ChangeColumnsAndRowsHeaderActivations(int activeCol, int activeColspan, int activeRow, int activeRowSpan)
        {
            for (int i = 0; i < GridColumns.Length; i++)
            {
                GridColumns[i].IsActivated = (i >= activeCol && i < activeCol + activeColspan);
            }

            for (int i = 0; i < GridRows.Length; i++)
            {
                GridRows[i].IsActivated = (i >= activeRow && i < activeRow + activeRowSpan);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "It might be an instance method")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "And so it is")]
        private void CreateGridContent(IEnumerable<IComponentSettings> newComponents)
        {
            // Rebuilds from scratch. Only grid components of the current side become cells, and
            // colEnd and rowEnd are one past the last occupied column and row.
            GridCells.Clear();

            var settings = newComponents.OfType<IGridComponentSettings>().Where(z => z.Area == _area).ToList();
            int colEnd = GetMaxColumn(settings) + 1;
            int rowEnd = GetMaxRows(settings) + 1;

            foreach (IGridComponentSettings item in settings)
            {
                // If not, then the filters must have modified it, so it shouldn't be displayed anymore
                if (item.ColSpan == 0 || item.RowSpan == 0)
                {
                    continue;
                }

                // Each button receives the content generators and the colour code, plus the hover
                // and selection callbacks that tie it back to this view model.
                LayoutGridButtonViewModel content = new LayoutGridButtonViewModel(_cellContentGenerators, item, MediaColorCode, HoveredCellChangedAction, ButtonSelectionChangedAction);
                GridCells.Add(content);

                //add vertical splitters
                if (item.Col + item.ColSpan < colEnd)
                {
                    // A splitter goes on a cell's right edge unless that edge is the grid's last
                    // column. It is locked when some Locus in the cell's start column is absent
                    // from the next column. Splitters are inserted at the front of the list, ahead
                    // of all buttons.
                    LayoutGridVerticalSplitterViewModel splitter = new LayoutGridVerticalSplitterViewModel(item.Row, item.Col, item.RowSpan, item.ColSpan, VerticalSplitterOnDragDeltaAction)
                    {
                        IsLocked = EvaluateVerticalSplitterLock(settings, item.Col)
                    };
                    GridCells.Insert(0, splitter);
                }

                //add horizontal splitters
                if (item.Row + item.RowSpan < rowEnd)
                {
                    // Same as the vertical case for the lower edge against the last row, with the
                    // lock judged between the cell's start row and the row below it.
                    LayoutGridHorizontalSplitterViewModel splitter = new LayoutGridHorizontalSplitterViewModel(item.Row, item.Col, item.RowSpan, item.ColSpan, HorizontalSplitterOnDragDeltaAction)
                    {
                        IsLocked = EvaluateHorizontalSplitterLock(settings, item.Row)
                    };
                    GridCells.Insert(0, splitter);
                }
            }

            // A new collection replaces LayoutCells and raises its notification once; afterwards
            // GridCells and LayoutCells hold the same items.
            LayoutCells = new ObservableCollection<ILayoutGridCellViewModel>(GridCells);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Not")]
        private static bool EvaluateVerticalSplitterLock(IList<IGridComponentSettings> settings, int columnIndex)
        {
            // Locked when the column holds a Locus that the column to its right lacks; e.g. Locus
            // values {1,2} against {1} lock it, while {1} against {1,2} does not.
            IEnumerable<int> left = settings.Where(x => x.Col == columnIndex).Select(x => x.Locus).Distinct();
            IEnumerable<int> right = settings.Where(x => x.Col == columnIndex + 1).Select(x => x.Locus).Distinct();
            return left.Any(x => !right.Contains(x));
        }

        private static bool EvaluateHorizontalSplitterLock(IList<IGridComponentSettings> settings, int rowIndex)
        {
            IEnumerable<int> left = settings.Where(x => x.Row == rowIndex).Select(x => x.Locus).Distinct();
            IEnumerable<int> bottom = settings.Where(x => x.Row == rowIndex + 1).Select(x => x.Locus).Distinct();
            return left.Any(x => !bottom.Contains(x));
        }

        /// <summary>
        /// Last occupied column index: the highest start column plus the largest span among the
        /// cells starting there, minus one. For example, a cell at column 2 spanning 3 gives 4. An
        /// empty list gives 0.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Unable to make static. The converter is being binded in the XAML file")]
        private static int GetMaxColumn(IList<IGridComponentSettings> settings)
        {
            if (!settings.Any())
            {
                return 0;
            }

            var maxColumn = settings.Max(b => b.Col);
            var maxCol = settings.Where(b => b.Col.Equals(maxColumn)).Max(b => b.ColSpan);
            return maxColumn + maxCol - 1;
        }

        /// <summary>
        /// Row counterpart of GetMaxColumn; e.g. a cell at row 1 spanning 2 gives 2, and an empty
        /// list gives 0.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Unable to make static. The converter is being binded in the XAML file")]
        private static int GetMaxRows(IList<IGridComponentSettings> settings)
        {
            if (!settings.Any())
            {
                return 0;
            }

            var maxRow = settings.Max(b => b.Row);
            var maxRo = settings.Where(b => b.Row.Equals(maxRow)).Max(b => b.RowSpan);

            return maxRow + maxRo - 1;
        }

        public IList<ILayoutGridCellViewModel> GridCells { get; set; }
        public DelegateCommand MergeSelectedCellsCommand { get; }
        public DelegateCommand SplitSelectedCellsCommand { get; }

        public static decimal MinLeftRightMargin => 0M;

        public static decimal MinTopBottomMargin => 0M;

        public bool CanChangeMarkerLength
        {
            get
            {
                // Length is editable only when the media has no fixed width, that is, MediaWidth
                // is 0.
                return (DocumentMedia.MediaDimension.MediaWidth == 0);
            }
        }

        /// <summary>
        /// Requires the navigator to also implement IMarkerListWithSettings, otherwise the cast
        /// throws; a Scale of 150 becomes 1.5.
        /// </summary>
        public double Scale => ((IMarkerListWithSettings)_navigatorViewModel).Scale * 0.01;
        public StructDelegateCommand<int> SideChangedCommand { get; }

        /// <summary>
        /// Clears every column and row header highlight by activating zero-length spans.
        /// </summary>
        public void RemoveColumnsAndRowsActiveState()
        {
            ChangeColumnsAndRowsHeaderActivations(0, 0, 0, 0);
        }

        /// <summary>
        /// Passed to the grid service as a callback for typed column widths. The last column is
        /// never passed on: the column before it gets the negated change, so +5 for last column 3
        /// becomes -5 for column 2. The change is rounded to one decimal before the service call,
        /// and then the definitions and the full grid are rebuilt.
        /// </summary>
        public void ColumnWidthManuallyEntered(int columnIndex, decimal percentChange)
        {
            var dynamicGridColumn = percentChange;
            if (columnIndex == GridColumns.Max(z => z.ColumnNumber))
            {
                dynamicGridColumn *= -1;
                columnIndex -= 1;
            }
            _markerComponentSettingsService.ChangeColumnSize(_mediaCode, MarkerComponentsSettings, MediaHeight, columnIndex, _area, Decimal.Round(dynamicGridColumn, 1));
            CreateDefinitionViewModels();
            CreateGridDefinitions(GridRows, _gridColumns);
            RefreshGridDefinitions();
        }

        /// <summary>
        /// Row counterpart of ColumnWidthManuallyEntered, with the same redirection away from the
        /// last row and the same rounding.
        /// </summary>
        public void RowHeightManuallyEntered(int rowIndex, decimal percentChange)
        {
            var dynamicGridRow = percentChange;
            if (rowIndex == GridRows.Max(z => z.RowNumber))
            {
                dynamicGridRow *= -1;
                rowIndex -= 1;
            }
            _markerComponentSettingsService.ChangeRowSize(_mediaCode, MarkerComponentsSettings, MediaHeight, rowIndex, _area, Decimal.Round(dynamicGridRow, 1));
            CreateDefinitionViewModels();
            CreateGridDefinitions(GridRows, _gridColumns);
            RefreshGridDefinitions();
        }

        /// <summary>
        /// Turns a drag distance into a percentage of the total column width; e.g. a drag of 15
        /// over a total of 300 is 5.0. Only the definitions and ColumnsData are refreshed, not the
        /// cell view models.
        /// </summary>
        public void VerticalSplitterOnDragDeltaAction(int splitterAfterColumn, double dragDelta)
        {
            int totalWidth = _gridColumns.Sum(z => z.Width);
            decimal percents = ((decimal)dragDelta / (decimal)totalWidth) * 100;
            _markerComponentSettingsService.ChangeColumnSize(_mediaCode, MarkerComponentsSettings, MediaHeight, splitterAfterColumn, _area, Decimal.Round(percents, 1));
            CreateDefinitionViewModels();
            RaisePropertyChanged(() => ColumnsData);
        }

        /// <summary>
        /// Row counterpart of the vertical splitter handler, measured against the total row height
        /// and refreshing RowsData.
        /// </summary>
        public void HorizontalSplitterOnDragDeltaAction(int splitterAfterRow, double dragDelta)
        {
            int totalHeight = GridRows.Sum(z => z.Height);
            decimal percents = ((decimal)dragDelta / (decimal)totalHeight) * 100;
            _markerComponentSettingsService.ChangeRowSize(_mediaCode, MarkerComponentsSettings, MediaHeight, splitterAfterRow, _area, Decimal.Round(percents, 1));
            CreateDefinitionViewModels();
            RaisePropertyChanged(() => RowsData);
        }

        /// <summary>
        /// Percentages joined with hyphens, one value per row or column, e.g. 25-50-25.
        /// </summary>
        public string RowsData => string.Join("-", GridRows.Select(b => b.PercentageHeight));
        public string ColumnsData => string.Join("-", GridColumns.Select(b => b.PercentageWidth));
        /// <summary>
        /// Total grid size, as the sum of the row heights and of the column widths.
        /// </summary>
        public double GridHeight => GridRows.Select(x => x.Height).Sum();
        public double GridWidth => GridColumns.Select(x => x.Width).Sum();

        /// <summary>
        /// Copies each collection into a new array, so the setters always see a new reference; a
        /// null collection sets the property to null.
        /// </summary>
        public void CreateGridDefinitions(ICollection<IDynamicGridRow> gridRows,
            ICollection<IDynamicGridColumn> gridColumns)
        {
            GridRows = gridRows?.ToArray();
            GridColumns = gridColumns?.ToArray();
        }
    }
}
