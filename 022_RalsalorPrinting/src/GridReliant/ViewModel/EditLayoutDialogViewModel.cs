/*
 * Drives a dialog that edits the grid layout of one marker's components: rows, columns, cell
 * spans, margins, marker length and the type of each cell. Initialize takes the media, the shared
 * component settings list and the navigator, then builds row and column definitions and the cell
 * view models for the current side. Every editing command hands the settings list to the marker
 * settings service and then rebuilds the grid through
 * ReInitializeAfterChangeButtonsListRepresentation, so dimensions, definitions and cells are
 * always regenerated from the settings rather than patched in place. Apply wraps the edited
 * settings in a change-layout command and publishes it as an undo/redo event.
 */
namespace Ralsalor.Printing.GridReliant.ViewModel;

using Navigator;
using Services;
using Services.CellContentGenerators;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Business.Command;
using Common.Models;
using Core;
using Core.Helpers;
using Core.Models;
using Core.ViewModels;
using Domain.Entities.AppSettings;
using Core.Services;
using Core.MarkerComponents;
using Core.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using static Properties.Resources;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;

[System.CLSCompliant(false)]
public class EditLayoutDialogViewModel : BindableBase, IEditLayoutDialogViewModel, Core.Interaction.IModalDialogViewModel
{
    /// <summary>
    /// Services, factories and converters injected once in the constructor and kept for the life of
    /// the dialog.
    /// </summary>
    readonly IMarkerComponentSettingsService markerSettingsService;
    readonly IComponentsToGridService markerComponentsToGridService;
    private readonly IEventAggregator eventAggregator;
    private readonly Func<IChangeTemplateLayout> createChangeTemplateCommand;
    private readonly IMarkerComponentsPositionCalculator calculator;
    private readonly ICellTypeConverter[] cellTypeConverters;
    private readonly ICellContentGenerator[] cellContentGenerators;
    private readonly IResolution resolution;

    /// <summary>
    /// The first frame settings found in the component list; it supplies front rows and columns,
    /// margins and width, and, when it is double sided, the back rows and columns.
    /// </summary>
    private IFrameSettings frameSettings;
    private INavigatorViewModelCore markerListViewModel;
    private IMediaDimension markerMediaDimension;
    private IDynamicGridColumn[] gridColumns;
    private IDynamicGridRow[] gridRows;
    private ILayoutGridButtonViewModel lastCellHovered;
    private Thickness markerMargins;
    private decimal markerLengthInMm;
    private bool autoWidth;
    private ObservableCollection<ILayoutGridCellViewModel> layoutCells;
    private bool canChangeMargins;
    /// <summary>
    /// Marker length in millimetres taken from the first selected marker's rendered width, used in
    /// place of the marker length as the base for the left/right margin limit while AutoWidth is
    /// on.
    /// </summary>
    private decimal maxMarkerLenghtForAutoWidthExternalPrint;
    private decimal mediaWidth;
    private decimal mediaHeight;
    private MarkerOrientation markerOrientation;
    private IList<IComponentSettings> markerComponentsSettings;
    private IMedia documentMedia;
    private bool isDoubleHeader;
    private IList<ILayoutGridCellViewModel> gridCells;

    /// <summary>
    /// Side whose cells are shown and edited; it filters the component settings in CreateGridCells
    /// and picks the back dimensions in CalculateCellsDimensions.
    /// </summary>
    private int markerArea = MarkerArea.Front;

    public EditLayoutDialogViewModel(IMarkerComponentSettingsService markerComponentSettingsService, 
        IComponentsToGridService componentsToGridService,
        IEventAggregator eventAggregator, Func<IChangeTemplateLayout> createChangeTemplateCommand, 
        IMarkerComponentsPositionCalculator componentsPositionCalculator,
        ICellTypeConverter[] cellTypeConverters,
        ICellContentGenerator[] cellContentGenerators)
    {
        // GridCells and LayoutCells start empty so the bindings and the selection queries work
        // before Initialize runs.
        Id = Guid.NewGuid();
        this.GridCells = new List<ILayoutGridCellViewModel>();
        this.LayoutCells = new ObservableCollection<ILayoutGridCellViewModel>();
        this.markerSettingsService = markerComponentSettingsService;
        this.markerComponentsToGridService = componentsToGridService;
        this.eventAggregator = eventAggregator;
        this.createChangeTemplateCommand = createChangeTemplateCommand;
        this.calculator = componentsPositionCalculator;
        this.cellTypeConverters = cellTypeConverters;
        this.cellContentGenerators = cellContentGenerators;

        this.ApplyNewLayoutCommand = new DelegateCommand(this.ApplyNewLayoutCommand_Execute, this.ApplyNewLayoutCommand_CanExecute);
        // Header hover commands are always enabled; add commands are limited by the available
        // space and remove commands by keeping at least one row or column.
        this.ColumnHeaderMouseEnterCommand = new StructDelegateCommand<int>(this.ColumnHeaderMouseEnterCommand_Execute,
                                                                            x => true);
        this.RowHeaderMouseEnterCommand = new StructDelegateCommand<int>(this.RowHeaderMouseEnterCommand_Execute, x => true);
        this.AddColumnBeforeCommand = new StructDelegateCommand<int>(this.AddColumnBeforeCommandExecute, this.CanChangeColumn);
        this.AddColumnAfterCommand = new StructDelegateCommand<int>(this.AddColumnAfterCommandExecute, this.CanChangeColumn);
        this.AddColumnAfterToolbarCommand = new StructDelegateCommand<int>(this.AddColumnAfterToolbarCommandExecute, this.CanChangeColumn);
        this.RemoveColumnCommand = new StructDelegateCommand<int>(this.RemoveColumnCommandExecute, this.CanRemoveColumn);

        this.AddRowAfterCommand = new StructDelegateCommand<int>(this.AddRowAfterCommandExecute, this.CanChangeRow);
        this.AddRowAfterToolbarCommand = new StructDelegateCommand<int>(this.AddRowAfterToolbarCommandExecute, this.CanChangeRow);
        this.AddRowBeforeCommand = new StructDelegateCommand<int>(this.AddRowBeforeCommandExecute, this.CanChangeRow);
        this.RemoveRowCommand = new StructDelegateCommand<int>(this.RemoveRowCommandExecute, this.CanRemoveRow);

        this.MergeSelectedCellsCommand = new DelegateCommand(this.MergeSelectedCells, this.CanMergeSelectedCells);
        this.SplitSelectedCellsCommand = new DelegateCommand(this.SplitSelectedCells, this.CanSplitSelectedCells);
        this.ChangeSelectedCellsTypeCommand = new DelegateCommand<ICellTypeConverter>(this.ChangeSelectedCellsTypeCommandExecute, this.CanChangeSelectedCellsType);

        // The side value comes from the view; a null value is ignored in OnChangeSide.
        this.SideChangedCommand = new StructDelegateCommand<int>(this.OnChangeSide, x => true);

        this.resolution = Resolutions.Instance.Navigator;
    }

    public string ShapeDescription => this.DocumentMedia?.MediaDimension.ShapeDescription;

    public string OverlayDescription => GetOverlayDescription();

    string GetOverlayDescription()
    {
        // Only overlay media dimensions carry an overlay description; any other media dimension
        // yields an empty string.
        if (this.DocumentMedia.MediaDimension is IOverlayMediaDimension dimension)
        {
            return dimension.OverlayDescription;
        }

        return string.Empty;
    }

    
    public bool CanChangeMargins
    {
        get => this.canChangeMargins;
        set
        {
            this.canChangeMargins = value;
            this.RaisePropertyChanged(nameof(this.CanChangeMargins));
        }
    }

    public ObservableCollection<ILayoutGridCellViewModel> LayoutCells
    {
        get => this.layoutCells;
        set
        {
            this.layoutCells = value;
            this.RaisePropertyChanged(nameof(this.LayoutCells));
        }
    }

    public IDynamicGridRow[] GridRows
    {
        get => this.gridRows;
        set
        {
            // The arrays are compared by reference, so assigning a fresh array, even one with
            // equal content, still raises the change notification.
            if (object.Equals(value, this.gridRows))
            {
                return;
            }

            this.gridRows = value;
            this.RaisePropertyChanged(nameof(this.GridRows));
        }
    }

    public IDynamicGridColumn[] GridColumns
    {
        get => this.gridColumns;
        set
        {
            if (object.Equals(value, this.gridColumns))
            {
                return;
            }

            this.gridColumns = value;
            this.RaisePropertyChanged(nameof(this.GridColumns));
        }
    }

    private bool CanChangeColumn(int? index)
    {
        // Czy można dodać lub usunąć kolumnę

        if (this.frameSettings.Width == 0)
        {
            return true;
        }

        // Each column must keep at least one unit of width after both margins are taken off; e.g.
        // width 20 and left margin 2 leave 16, so adding is allowed while there are at most 15
        // columns (16 / 16 = 1) and refused at 16 (16 / 17 < 1).
        return (this.frameSettings.Width - (this.frameSettings.MarginLeftInMm * 2)) / (this.GridColumns.Length + 1) >= 1;
    }
    private bool CanChangeRow(int? index)
    {
        // Czy można dodać lub usunąć wiersz
        return (this.MediaHeight - (this.frameSettings.MarginTopInMm * 2)) / (this.GridRows.Length + 1) >= 1;
    }

    private void OnChangeSide(int? value)
    {
        if (!value.HasValue)
        {
            return;
        }

        // Switching side only swaps the area filter; the grid is then rebuilt from the same
        // settings list for that side.
        this.markerArea = value.Value;
        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    private bool CanChangeSelectedCellsType(ICellTypeConverter converter)
    {
        var selectedCellViewModels = this.SelectedCellViewModels();
        return converter.CanChangeCellType(selectedCellViewModels, this.MarkerComponentsSettings);
    }

    private void ChangeSelectedCellsTypeCommandExecute(ICellTypeConverter converter)
    {
        var selectedCellViewModels = this.SelectedCellViewModels();
        // The converter works on the shared settings list; the grid is rebuilt afterwards so the
        // new cell types get fresh button view models.
        converter.ChangeCellType(selectedCellViewModels, this.MarkerComponentsSettings, this.MediaHeight, this.markerArea, this.frameSettings, this.markerListViewModel);

        this.ReInitializeAfterChangeButtonsListRepresentation();

        // Apply may become enabled or disabled because rebuilt cells can change their IsValid
        // state.
        this.ChangeSelectedCellsTypeCommand.RaiseCanExecuteChanged();
        this.ApplyNewLayoutCommand.RaiseCanExecuteChanged();
    }

    public DelegateCommand<ICellTypeConverter> ChangeSelectedCellsTypeCommand { get; set; }

    private bool CanSplitSelectedCells()
    {
        // Only a selected cell that spans more than one row or column can be split.
        return this.SelectedCellViewModels().Any(e => e.ColumnSpan > 1 || e.RowSpan > 1);
    }

    private void SplitSelectedCells()
    {
        foreach (var layoutGridCellViewModel in this.SelectedCellViewModels().Where(e => e.RowSpan > 1 || e.ColumnSpan > 1))
        {
            // Each spanning cell is split at its own top-left position on the current side, so
            // several cells can be split in one call.
            var gridPosition = new GridPosition(layoutGridCellViewModel.Row, layoutGridCellViewModel.Column, this.markerArea);
            this.markerSettingsService.SplitArea(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, gridPosition);
        }

        this.ReInitializeAfterChangeButtonsListRepresentation();
        this.SplitSelectedCellsCommand.RaiseCanExecuteChanged();
    }

    private void MergeSelectedCells()
    {
        var selectedCells = this.SelectedCellViewModels();
        // The merged area is the bounding box of the selection; e.g. cells at rows 1–2 and columns
        // 2–3 give position (1, 2) with row span 2 and column span 2.
        var minColumn = selectedCells.Min(x => x.Column);
        var columnSpan = selectedCells.Max(x => x.Column) - minColumn + 1;
        var minRow = selectedCells.Min(x => x.Row);
        var rowSpan = selectedCells.Max(x => x.Row) - minRow + 1;

        var gridPosition = new GridPosition(minRow, minColumn, this.markerArea);
        this.markerSettingsService.MergeArea(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, gridPosition, rowSpan, columnSpan);

        this.ReInitializeAfterChangeButtonsListRepresentation();
        this.MergeSelectedCellsCommand.RaiseCanExecuteChanged();
    }

    private bool CanMergeSelectedCells()
    {
        var selectedCells = this.SelectedCellViewModels();

        // Merging needs two or more selected cells, none already merged, and together forming a
        // full rectangle.
        var isMoreThanOneCellSelected = selectedCells.Count > 1;
        var isSelectedCellsWithSpanOneAndOne = selectedCells.All(x => x.ColumnSpan == 1 && x.RowSpan == 1);

        return isMoreThanOneCellSelected && isSelectedCellsWithSpanOneAndOne && IsSelectionRectangular(selectedCells);
    }

    /// <summary>
    /// Checks that every row and column inside the selection's bounding box is fully covered.
    /// Example: cells (0,0), (0,1), (1,0) give a 2×2 box; column 1 holds only one cell, fewer than
    /// the row span of 2, so the selection is not rectangular.
    /// </summary>
    private static bool IsSelectionRectangular(IList<ILayoutGridButtonViewModel> selectedCells)
    {
        var isRectangular = true;
        var minColumn = selectedCells.Min(x => x.Column);
        var maxColumn = selectedCells.Max(x => x.Column);
        var columnSpan = maxColumn - minColumn + 1;

        var minRow = selectedCells.Min(x => x.Row);
        var maxRow = selectedCells.Max(x => x.Row);
        var rowSpan = maxRow - minRow + 1;

        for (var i = minColumn; i <= maxColumn; i++)
        {
            if (selectedCells.Count(x => x.Column == i) < rowSpan)
            {
                isRectangular = false;
            }
        }

        for (var i = minRow; i <= maxRow; i++)
        {
            if (selectedCells.Count(x => x.Row == i) < columnSpan)
            {
                isRectangular = false;
            }
        }

        return isRectangular;
    }

    private bool CanRemoveRow(int? rowIndex)
    {
        // At least one row must remain on the grid.
        return this.GridRows.Length > 1;
    }

    private bool CanRemoveColumn(int? columnIndex)
    {
        return this.GridColumns.Length > 1;
    }

    private void RemoveRowCommandExecute(int? rowToRemove)
    {
        if (!rowToRemove.HasValue)
        {
            return;
        }

        // Removal goes through the settings service first, and only then is the view rebuilt, so
        // the grid always mirrors the updated settings.
        this.markerSettingsService.RemoveRow(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, rowToRemove.Value, this.markerArea);
        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    private void AddRowBeforeCommandExecute(int? rowToAddBefore)
    {
        if (!rowToAddBefore.HasValue)
        {
            return;
        }

        // The last argument places the new row before (0) or after (1) the given row; the after
        // variant below differs only in this value.
        this.markerSettingsService.AddRow(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, rowToAddBefore.Value, this.markerArea, 0);
        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    private void AddRowAfterCommandExecute(int? rowToAddAfter)
    {
        if (!rowToAddAfter.HasValue)
        {
            return;
        }

        this.markerSettingsService.AddRow(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, rowToAddAfter.Value, this.markerArea, 1);
        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    private void AddRowAfterToolbarCommandExecute(int? rowIndex)
    {
        // Without a selection the row is appended after the last row of the current side; the back
        // side reads its rows through the double-sided frame settings cast.
        var lastRow = this.markerArea == MarkerArea.Front ? this.frameSettings.Rows.Count - 1 : ((IDoubleSideFrameSettings)this.frameSettings).BackRows.Count - 1;
        var selectedCells = this.SelectedCellViewModels();
        if (selectedCells.Count > 0)
            lastRow = selectedCells.Max(x => x.Row + x.RowSpan) - 1;

        this.markerSettingsService.AddRow(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, lastRow, this.markerArea, 1);
        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    private void ReInitializeAfterChangeButtonsListRepresentation()
    {
        // Order matters: the dimensions produce the row and column arrays, CreateGridDefinitions
        // copies them into new arrays so their setters notify, and the cells are rebuilt from the
        // settings last.
        this.CalculateCellsDimensions();
        this.CreateGridDefinitions(this.GridRows, this.GridColumns);
        this.CreateGridCells(this.MarkerComponentsSettings);

        // Notifications are raised again explicitly so the totals GridHeight and GridWidth, which
        // have no setters, are refreshed too.
        this.RaisePropertyChanged(nameof(this.GridColumns));
        this.RaisePropertyChanged(nameof(this.GridRows));
        this.RaisePropertyChanged(nameof(this.GridHeight));
        this.RaisePropertyChanged(nameof(this.GridWidth));
    }

    public ICellTypeConverter[] CellTypeConverters => this.cellTypeConverters;

    public StructDelegateCommand<int> AddRowAfterCommand { get; }
    public StructDelegateCommand<int> AddRowAfterToolbarCommand { get; }
    public StructDelegateCommand<int> AddRowBeforeCommand { get; }

    public StructDelegateCommand<int> RemoveRowCommand { get; }

    private void RemoveColumnCommandExecute(int? colToRemove)
    {
        if (!colToRemove.HasValue)
        {
            return;
        }

        this.markerSettingsService.RemoveColumn(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, colToRemove.Value, this.markerArea);

        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    private void AddColumnBeforeCommandExecute(int? colAddBefore)
    {
        if (!colAddBefore.HasValue)
        {
            return;
        }

        // Column insertion takes no media height, unlike the row calls; 0 and 1 again choose
        // before or after the given column.
        this.markerSettingsService.AddColumn(this.markerMediaDimension, this.MarkerComponentsSettings, colAddBefore.Value, this.markerArea, 0);

        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    private void AddColumnAfterCommandExecute(int? colAddAfter)
    {
        if (!colAddAfter.HasValue)
        {
            return;
        }

        this.markerSettingsService.AddColumn(this.markerMediaDimension, this.MarkerComponentsSettings, colAddAfter.Value, this.markerArea, 1);

        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    private void AddColumnAfterToolbarCommandExecute(int? colIndex)
    {
        // Mirrors AddRowAfterToolbarCommandExecute: after the last column of the side, or after
        // the rightmost column covered by the selection.
        var lastColumn = this.markerArea == MarkerArea.Front ? this.frameSettings.Columns.Count - 1 : ((IDoubleSideFrameSettings)this.frameSettings).BackColumns.Count - 1;
        var selectedCells = this.SelectedCellViewModels();
        if (selectedCells.Count > 0)
            lastColumn = selectedCells.Max(x => x.Column + x.ColumnSpan) - 1;

        this.markerSettingsService.AddColumn(this.markerMediaDimension, this.MarkerComponentsSettings, lastColumn, this.markerArea, 1);
        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    public StructDelegateCommand<int> RowHeaderMouseEnterCommand { get; set; }

    private void RowHeaderMouseEnterCommand_Execute(int? rowIndex)
    {
        if (rowIndex.HasValue)
        {
            // Hovering a row header activates only that row and no column, since the column span
            // passed is 0.
            this.ChangeOverflowColumnsUsingOrChanged(0, 0, rowIndex.Value, 1);
        }
    }

    private void ColumnHeaderMouseEnterCommand_Execute(int? colIndex)
    {
        if (colIndex.HasValue)
        {
            this.ChangeOverflowColumnsUsingOrChanged(colIndex.Value, 1, 0, 0);
        }
    }

    private bool ApplyNewLayoutCommand_CanExecute()
    {
        // Apply is allowed only when exactly one marker is selected in the list and every button
        // cell reports itself valid; a missing list or selection disables it.
        return this.markerListViewModel?.SelectedMarkerControllers?.Count == 1 &&
               this.GridCells.OfType<ILayoutGridButtonViewModel>().All(cell => cell.IsValid);
    }

    private void ApplyNewLayoutCommand_Execute()
    {
        var changeLayoutCommand = this.createChangeTemplateCommand();

        // A zero width is how automatic width is stored, so the auto setting is written back into
        // the frame before the settings are handed on.
        if (this.AutoWidth)
            this.frameSettings.Width = 0;

        changeLayoutCommand.SetParameters(this.markerListViewModel, this.MarkerComponentsSettings);
        // The layout change is not applied here; it is published so the undo/redo handler runs the
        // command.
        this.eventAggregator.GetEvent<Business.Events.RunUndoRedoCommandEvent>()
            .Publish(changeLayoutCommand);
    }

    public StructDelegateCommand<int> AddColumnBeforeCommand { get; }

    public StructDelegateCommand<int> AddColumnAfterCommand { get; }
    public StructDelegateCommand<int> AddColumnAfterToolbarCommand { get; }
    public StructDelegateCommand<int> RemoveColumnCommand { get; }

    public ILayoutGridButtonViewModel LastCellHovered
    {
        get => this.lastCellHovered;
        set
        {
            if (value == this.lastCellHovered)
            {
                return;
            }

            this.lastCellHovered = value;
            this.RaisePropertyChanged(nameof(this.LastCellHovered));
        }
    }

    public StructDelegateCommand<int> ColumnHeaderMouseEnterCommand { get; set; }

    public string Title => Properties.Resources.EditLayoutDialogTitle;

    public IList<IComponentSettings> MarkerComponentsSettings
    {
        get => this.markerComponentsSettings;
        private set => this.markerComponentsSettings = value;
    }

    public IMedia DocumentMedia
    {
        get => this.documentMedia;
        private set => this.documentMedia = value;
    }

    public decimal MediaHeight
    {
        get => this.mediaHeight;
        private set
        {
            this.mediaHeight = value;
            this.RaisePropertyChanged(nameof(this.MediaHeight));
        }
    }

    public decimal MediaWidth
    {
        get => this.mediaWidth;
        private set
        {
            this.mediaWidth = value;
            this.RaisePropertyChanged(nameof(this.MediaWidth));
        }
    }

    public MarkerOrientation MarkerOrientation
    {
        get => this.markerOrientation;
        private set
        {
            this.markerOrientation = value;
            this.RaisePropertyChanged(nameof(this.MarkerOrientation));
        }
    }

    public bool IsDoubleHeader
    {
        get => this.isDoubleHeader;
        private set => this.isDoubleHeader = value;
    }

    public DelegateCommand ApplyNewLayoutCommand { get; }

    /// <summary>
    /// Returns media height and width scaled by 0.1, swapping axes by orientation: for horizontal
    /// markers the media's width becomes the height; e.g. width 600 and height 120 give height 60
    /// and width 12.
    /// </summary>
    private (decimal mediaHeight, decimal mediaWidth) GetMediaSizeInMiliMetersPerOrientation(MarkerOrientation orientation)
    {
        if (orientation == MarkerOrientation.Horizontal)
        {
            return (this.DocumentMedia.MediaDimension.MediaWidth * 0.1m, this.DocumentMedia.MediaDimension.MediaHeight * 0.1m);
        }

        return (this.DocumentMedia.MediaDimension.MediaHeight * 0.1m, this.DocumentMedia.MediaDimension.MediaWidth * 0.1m);
    }

    public Thickness MarkerMargins
    {
        get => this.markerMargins;

        set
        {
            // Setting the same thickness again does nothing; a new value also refreshes both
            // millimetre margin properties, which derive from it.
            if (value.Equals(this.markerMargins))
            {
                return;
            }

            this.markerMargins = value;
            this.RaisePropertyChanged(nameof(this.MarkerMargins));
            this.RaisePropertyChanged(nameof(this.MarkerLeftRightMarginsInMm));
            this.RaisePropertyChanged(nameof(this.MarkerTopBottomMarginsInMm));
        }
    }

    public decimal MarkerLeftRightMarginsInMm
    {
        // Converts dots to millimetres and rounds to the nearest quarter; e.g. 51 dots at 8
        // dots/mm is 6.375 mm, times 4 is 25.5, which rounds to even 26, giving 6.5 mm.
        get => decimal.Round((decimal)this.MarkerMargins.Left / this.resolution.DotsPerMillimeter * 4) / 4;

        set
        {
            // The comparison is against the rounded value, so an entry that rounds to the current
            // margin causes no change.
            if (this.MarkerLeftRightMarginsInMm == value)
            {
                return;
            }

            // The margin change keeps the current top/bottom margin; the grid is rebuilt and
            // MarkerMargins recomputed from the frame so the displayed values follow the stored
            // settings.
            this.markerSettingsService.ChangeMargin(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, value, this.MarkerTopBottomMarginsInMm);
            this.ReInitializeAfterChangeButtonsListRepresentation();
            this.UpdateSettingsMargins();
            this.MergeSelectedCellsCommand.RaiseCanExecuteChanged();
            this.SplitSelectedCellsCommand.RaiseCanExecuteChanged();
        }
    }

    public decimal MarkerTopBottomMarginsInMm
    {
        get => decimal.Round((decimal)this.MarkerMargins.Top / this.resolution.DotsPerMillimeter * 4) / 4;

        set
        {
            if (this.MarkerTopBottomMarginsInMm == value)
            {
                return;
            }

            this.markerSettingsService.ChangeMargin(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, this.MarkerLeftRightMarginsInMm, value);
            this.ReInitializeAfterChangeButtonsListRepresentation();
            this.UpdateSettingsMargins();
            this.MergeSelectedCellsCommand.RaiseCanExecuteChanged();
            this.SplitSelectedCellsCommand.RaiseCanExecuteChanged();
        }
    }

    public static decimal MinMarkerLength => 6;
    public static decimal MaxMarkerLength => 4000;

    public decimal MarkerLengthInMm
    {
        get => this.markerLengthInMm;

        set
        {
            if (this.markerLengthInMm == value)
            {
                return;
            }

            // The field is set before the clamp so MaxLeftRightMargins already reflects the new
            // length.
            this.markerLengthInMm = value;
            var mediaDimension = this.markerMediaDimension;

            // The left/right margin is clamped to a third of the length first; e.g. a new length
            // of 30 gives a limit of 10, so a margin of 12 is reduced to 10 before the length
            // changes.
            if (this.MarkerLeftRightMarginsInMm > this.MaxLeftRightMargins)
            {
                this.markerSettingsService.ChangeMargin(mediaDimension, this.MarkerComponentsSettings, this.MediaHeight, this.MaxLeftRightMargins, this.MarkerTopBottomMarginsInMm);
            }

            this.markerSettingsService.ChangeMarkerLength(mediaDimension, this.MarkerComponentsSettings, this.MediaHeight, value);
            this.ReInitializeAfterChangeButtonsListRepresentation();
            this.UpdateSettingsMargins();
            this.MergeSelectedCellsCommand.RaiseCanExecuteChanged();
            this.SplitSelectedCellsCommand.RaiseCanExecuteChanged();

            // The limit depends on the length, so the view is told it may have changed.
            this.RaisePropertyChanged(nameof(this.MaxLeftRightMargins));
        }
    }

    public string MediaColorCode => this.DocumentMedia?.Color?.MediaColorCode;

    public string ForegroundColorCode => this.DocumentMedia.Color.ForegroundColorCode;

    public void Initialize(IMedia documentMedia, IList<IComponentSettings> componentsSettings, INavigatorViewModelCore navigatorViewModel)
    {
        // First throws when the list holds no frame settings, so a frame is required; its type
        // also decides whether the back side exists.
        this.frameSettings = componentsSettings.OfType<IFrameSettings>().First();
        if (this.frameSettings is IDoubleSideFrameSettings)
        {
            this.IsDoubleHeader = true;
        }

        this.markerListViewModel = navigatorViewModel;
        // The field is set directly to skip the setter, which would otherwise push a length change
        // into the settings service during setup.
        this.markerLengthInMm = this.frameSettings.Width;

        this.DocumentMedia = documentMedia;
        this.markerMediaDimension = this.DocumentMedia?.MediaDimension;

        // Margins are fixed for ladder media dimensions of either kind.
        this.CanChangeMargins = !(this.markerMediaDimension is ILadderMediaDimension || this.markerMediaDimension is IWmLadderMediaDimension);
        this.AutoWidth = this.frameSettings.Width == 0;

        this.MarkerComponentsSettings = componentsSettings;
        // Orientation has to be known before the media size, because it decides which media axis
        // is the height.
        this.MarkerOrientation = this.markerListViewModel.DocumentSettings.MarkerOrientation;

        var (xInMm, yInMm) = this.GetMediaSizeInMiliMetersPerOrientation(this.MarkerOrientation);

        this.MediaWidth = xInMm;
        this.MediaHeight = yInMm;

        // Dimensions must exist before the cells are created; the margins are read after both,
        // from the frame settings.
        this.CalculateCellsDimensions();
        this.CreateGridCells(this.MarkerComponentsSettings);

        this.UpdateSettingsMargins();

        // Only in automatic-width mode does the rendered width of the first selected marker, in
        // dots, become the base for the margin limit; with no selection it stays 0.
        if (this.AutoWidth)
            this.maxMarkerLenghtForAutoWidthExternalPrint = (decimal)(navigatorViewModel?.SelectedMarkerControllers?.FirstOrDefault()?.ViewModel?.Width ?? 0) / this.resolution.DotsPerMillimeter;
    }

    public bool AutoWidth
    {
        get => this.autoWidth;
        set
        {
            if (value == this.autoWidth)
            {
                return;
            }

            this.autoWidth = value;
            this.RaisePropertyChanged(nameof(AutoWidth));
        }
    }

    private void CalculateCellsDimensions()
    {
        var rows = this.frameSettings.Rows;
        var columns = this.frameSettings.Columns;

        // The calculator returns the dimensions of the whole marker; for the back side its back
        // part is taken instead.
        var localDim = this.calculator.CalculateMarkerGridDimension(this.MediaHeight, this.MarkerComponentsSettings,
            new List<ITextViewModel>(), false, 0, this.resolution);

        if (this.markerArea == MarkerArea.Back)
        {
            var markerGridDimension = localDim as IDoubleSideMarkerGridDimension;
            var doubleSideFrameSettings = this.frameSettings as IDoubleSideFrameSettings;

            // If the dimension or the frame is not double sided, the front rows, columns and
            // dimensions are kept even on the back side.
            if (markerGridDimension is not null && doubleSideFrameSettings is not null)
            {
                localDim = markerGridDimension.BackSide;
                rows = doubleSideFrameSettings.BackRows;
                columns = doubleSideFrameSettings.BackColumns;
            }
        }

        // The manual-entry callbacks are passed along so row and column headers can report typed
        // sizes back to this view model.
        this.GridRows = this.markerComponentsToGridService.CalculateGridRows(rows, localDim, this.MarkerComponentsSettings,
            this.RowHeightManuallyEntered);

        this.GridColumns = this.markerComponentsToGridService.CalculateGridColumns(columns, localDim, this.MarkerComponentsSettings,
            this.ColumnWidthManuallyEntered);
    }

    public Type SelectedCellViewModelsType
    {
        get
        {
            var selectedCells = this.SelectedCellViewModels();
            // The image type is reported only when there is a selection and every selected cell is
            // an image; otherwise the general grid type is returned, including for an empty
            // selection.
            if (selectedCells.Any() && selectedCells.All(x => x.GridComponentSettings is IImageSettings))
            {
                return typeof(IImageSettings);
            }

            return typeof(IGridComponentSettings);
        }
    }

    public IList<ILayoutGridButtonViewModel> SelectedCellViewModels()
    {
        // Returns a new list on every call; only button cells can be selected, so splitters are
        // excluded.
        return this.GridCells.OfType<ILayoutGridButtonViewModel>().Where(cell => cell.IsSelected).ToList();
    }

    /// <summary>
    /// Each button calls this on selection change; selectability is refreshed first so the command
    /// guards see the new state.
    /// </summary>
    public void ButtonSelectionChangedAction()
    {
        this.UpdateSelectableCells();

        this.MergeSelectedCellsCommand.RaiseCanExecuteChanged();
        this.SplitSelectedCellsCommand.RaiseCanExecuteChanged();
        this.ChangeSelectedCellsTypeCommand.RaiseCanExecuteChanged();

        this.RaisePropertyChanged(nameof(this.SelectedCellViewModelsType));
    }

    private void UpdateSelectableCells()
    {
        var cell = new List<ILayoutGridButtonViewModel>();
        var cellList = this.LayoutCells.OfType<ILayoutGridButtonViewModel>()
            .ToList();
        var selectedButtons = this.SelectedCellViewModels()
            .ToList();

        // With nothing selected every cell can be picked.
        if (selectedButtons.Count <= 0)
        {
            cellList.ForEach(e => e.IsSelectable = true);
            return;
        }

        // Once a merged cell is selected, unselected cells are locked out, so no other cell can
        // join the selection.
        if (selectedButtons.Any(e => e.RowSpan > 1 || e.ColumnSpan > 1))
        {
            cellList.Where(e => !e.IsSelected)
                .ForEach(e => e.IsSelectable = false);
        }
        else
        {
            cell.AddRange(selectedButtons);

            // Otherwise the selected cells plus their four direct neighbours with span 1 and the
            // same Locus stay selectable; e.g. a selection at row 2, column 3 opens (2,2), (2,4),
            // (1,3) and (3,3).
            foreach (var button in selectedButtons)
            {
                var singleSpanCells = cellList.Where(e => e.RowSpan == 1 && e.ColumnSpan == 1).ToList();

                cell.Add(singleSpanCells.FirstOrDefault(e =>
                    e.Row == button.Row && e.Column == button.Column - 1 && e.Locus == button.Locus));
                cell.Add(singleSpanCells.FirstOrDefault(e =>
                    e.Row == button.Row && e.Column == button.Column + 1 && e.Locus == button.Locus));
                cell.Add(singleSpanCells.FirstOrDefault(e =>
                    e.Row == button.Row - 1 && e.Column == button.Column && e.Locus == button.Locus));
                cell.Add(singleSpanCells.FirstOrDefault(e =>
                    e.Row == button.Row + 1 && e.Column == button.Column && e.Locus == button.Locus));
            }

            // Missing neighbours at grid edges come back as null from FirstOrDefault and are
            // dropped here.
            cell.RemoveAll(e => e is null);

            foreach (var buttonViewModel in cellList)
            {
                if (cell.Contains(buttonViewModel))
                    buttonViewModel.IsSelectable = true;
                else
                    buttonViewModel.IsSelectable = false;
            }
        }
    }

    public decimal MaxLeftRightMargins
    {
        get
        {
            // The limit is a third of the base length rounded to a quarter millimetre; e.g. length
            // 100 gives 33.333…, times 4 is 133.33, rounded 133, divided by 4 gives 33.25.
            return this.autoWidth ? 
                Math.Round(this.maxMarkerLenghtForAutoWidthExternalPrint / 3 * 4) / 4 : 
                Math.Round(this.MarkerLengthInMm / 3 * 4) / 4;
        }
    }

    public decimal MaxTopBottomMargins
    {
        // Same third-rounded-to-a-quarter rule, applied to the media height.
        get { return Math.Round(this.MediaHeight / 3 * 4) / 4; }
    }

    private void UpdateSettingsMargins()
    {
        // Margins are read back from the frame settings in dots, which also refreshes the
        // millimetre properties through the MarkerMargins setter.
        this.MarkerMargins = this.markerComponentsToGridService.CalculateGridMargins(this.frameSettings, this.resolution);
        this.RaisePropertyChanged(nameof(this.GridHeight));
        this.RaisePropertyChanged(nameof(this.GridWidth));
    }

    public void HoveredCellChangedAction(ILayoutGridButtonViewModel layoutGridCellViewModel)
    {
        this.LastCellHovered = layoutGridCellViewModel;

        this.ChangeOverflowColumnsUsingOrChanged(layoutGridCellViewModel.Column, layoutGridCellViewModel.ColumnSpan, layoutGridCellViewModel.Row, layoutGridCellViewModel.RowSpan);
    }

    /// <summary>
    /// Marks as active the columns in [gridColumnIndex, gridColumnIndex + columnSpan) and the rows
    /// in [gridRowIndex, gridRowIndex + rowSpan); a span of 0 leaves that axis with nothing active.
    /// </summary>
    private void ChangeOverflowColumnsUsingOrChanged(int gridColumnIndex, int columnSpan, int gridRowIndex, int rowSpan = 1)
    {
        for (int gridColumnsIndex = 0; gridColumnsIndex < this.GridColumns.Length; gridColumnsIndex++)
        {
            this.GridColumns[gridColumnsIndex].IsActivated =
                gridColumnsIndex >= gridColumnIndex && gridColumnsIndex < gridColumnIndex + columnSpan;
        }

        for (var gridRowsIndex = 0; gridRowsIndex < this.GridRows.Length; gridRowsIndex++)
        {
            this.GridRows[gridRowsIndex].IsActivated =
                gridRowsIndex >= gridRowIndex && gridRowsIndex < gridRowIndex + rowSpan;
        }
    }

    private void CreateGridCells(IEnumerable<IComponentSettings> componentsSettings)
    {
        // Cells are rebuilt from scratch on each call; only settings on the current side take
        // part.
        this.GridCells.Clear();
        IList<IGridComponentSettings> gridComponentSettings = componentsSettings.OfType<IGridComponentSettings>()
            .Where(e => CheckIfMarkerAreaMatches(e))
            .ToList();

        // The span of columns and rows in use decides where splitters go; e.g. a last covered
        // column index of 2 gives maxColumnNumber 3.
        var maxColumnNumber = CalculateMaxMarkerColumnIndex(gridComponentSettings) + 1;
        var maxRowNumber = CalculateMaxMarkerRowIndex(gridComponentSettings) + 1;

        foreach (var componentSetting in gridComponentSettings)
        {
            // Settings with a zero span get no button and no splitters.
            if (componentSetting.ColSpan == 0 || componentSetting.RowSpan == 0)
            {
                continue;
            }

            var gridButton = new LayoutGridButtonViewModel(this.cellContentGenerators, componentSetting, this.MediaColorCode, this.HoveredCellChangedAction, this.ButtonSelectionChangedAction);
            this.GridCells.Add(gridButton);

            // A vertical splitter follows a cell only when its right edge lies before the last
            // column; e.g. with maxColumnNumber 3, a cell at column 1 with span 2 ends at 3 and
            // gets none.
            if ((componentSetting.Col + componentSetting.ColSpan) < maxColumnNumber)
            {
                var columnSplitter = new LayoutGridVerticalSplitterViewModel(componentSetting.Row, componentSetting.Col,
                    componentSetting.RowSpan, componentSetting.ColSpan, this.VerticalSplitterOnDragDeltaAction)
                {
                    IsLocked = IsVerticalSplitterLocked(gridComponentSettings, componentSetting.Col)
                };
                // Splitters are inserted at the front, so the finished list holds all splitters
                // first, in reverse creation order, followed by the buttons in settings order.
                this.GridCells.Insert(0, columnSplitter);
            }

            if ((componentSetting.Row + componentSetting.RowSpan) < maxRowNumber)
            {
                var rowSplitter = new LayoutGridHorizontalSplitterViewModel(componentSetting.Row,
                    componentSetting.Col, componentSetting.RowSpan, componentSetting.ColSpan, this.HorizontalSplitterOnDragDeltaAction)
                {
                    IsLocked = IsHorizontalSplitterLocked(gridComponentSettings, componentSetting.Row)
                };
                this.GridCells.Insert(0, rowSplitter);
            }
        }

        // A new collection is assigned instead of refilling the old one, so the setter notifies
        // the view of the rebuilt cells.
        this.LayoutCells = new ObservableCollection<ILayoutGridCellViewModel>(this.GridCells);
    }

    private bool CheckIfMarkerAreaMatches(IGridComponentSettings gridComponentSettings)
    {
        return gridComponentSettings.Area == this.markerArea;
    }

    /// <summary>
    /// A splitter is locked when some Locus present in the column on its left is missing from the
    /// column on its right; e.g. loci A and B in column 2 against only A in column 3 lock it.
    /// </summary>
    private static bool IsVerticalSplitterLocked(IList<IGridComponentSettings> gridCells, int column)
    {
        var locusInNextColumn = gridCells.Where(e => e.Col == column + 1)
                                         .Select(e => e.Locus)
                                         .Distinct();
        var locusInPreviousColumn = gridCells.Where(e => e.Col == column)
                                             .Select(e => e.Locus)
                                             .Distinct();

        return locusInPreviousColumn.Any(e => !locusInNextColumn.Contains(e));
    }

    private static bool IsHorizontalSplitterLocked(IList<IGridComponentSettings> gridCells, int row)
    {
        var locusInNextRow = gridCells.Where(e => e.Row == row + 1)
                                      .Select(e => e.Locus)
                                      .Distinct();
        var locusInPreviousRow = gridCells.Where(e => e.Row == row)
                                          .Select(e => e.Locus)
                                          .Distinct();

        return locusInPreviousRow.Any(e => !locusInNextRow.Contains(e));
    }

    /// <summary>
    /// Returns the last column index in use: the highest starting column plus the widest span
    /// starting there, minus one; e.g. cells at column 0 span 1 and column 2 span 2 give 3. An
    /// empty list gives 0.
    /// </summary>
    private static int CalculateMaxMarkerColumnIndex(IList<IGridComponentSettings> gridComponentSettings)
    {
        if (!gridComponentSettings.Any())
        {
            return 0;
        }

        var maxColumnIndex = gridComponentSettings.Max(e => e.Col);
        var maxRowSpan = gridComponentSettings.Where(e => e.Col.Equals(maxColumnIndex)).Max(e => e.ColSpan);
        return maxColumnIndex + maxRowSpan - 1;
    }

    /// <summary>
    /// Same rule as for columns, on rows and row spans.
    /// </summary>
    private static int CalculateMaxMarkerRowIndex(IList<IGridComponentSettings> gridComponentSettings)
    {
        if (!gridComponentSettings.Any())
        {
            return 0;
        }

        var maxMarkerRowIndex = gridComponentSettings.Max(e => e.Row);
        var maxRowSpan = gridComponentSettings.Where(e => e.Row.Equals(maxMarkerRowIndex)).Max(e => e.RowSpan);
        return maxMarkerRowIndex + maxRowSpan - 1;
    }

    public IList<ILayoutGridCellViewModel> GridCells
    {
        get => this.gridCells;
        set => this.gridCells = value;
    }

    public DelegateCommand MergeSelectedCellsCommand { get; }
    public DelegateCommand SplitSelectedCellsCommand { get; }

    public static decimal MinLeftRightMargin => 0;
    public static decimal MinTopBottomMargin => 0;

    public bool CanChangeMarkerLength
    {
        // The length can be edited only when the media has no fixed width.
        get { return this.DocumentMedia.MediaDimension.MediaWidth == 0; }
    }

    /// <summary>
    /// The list's scale is treated as a percentage; e.g. 150 becomes 1.5. The cast throws when the
    /// navigator does not provide settings with a scale.
    /// </summary>
    public double Scale => ((IMarkerListWithSettings)this.markerListViewModel).Scale * 0.01;

    public StructDelegateCommand<int> SideChangedCommand { get; }

    public void RemoveColumnsAndRowsActiveState()
    {
        // All spans are 0, so every row and column header becomes inactive.
        this.ChangeOverflowColumnsUsingOrChanged(0, 0, 0, 0);
    }

    public void ColumnWidthManuallyEntered(int columnIndex, decimal percentChange)
    {
        var change = percentChange;
        // The last column has no boundary on its right, so the change is applied to the boundary
        // before it with the sign flipped; e.g. +10 on the highest column becomes −10 on the
        // column before it.
        if (columnIndex == this.GridColumns.Max(e => e.ColumnNumber))
        {
            change *= -1;
            columnIndex--;
        }

        // The percentage is rounded to four decimal places before it reaches the service.
        this.markerSettingsService.ChangeColumnSize(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, columnIndex, this.markerArea,
            decimal.Round(change, 4));

        this.CalculateCellsDimensions();
        this.CreateGridDefinitions(this.GridRows, this.gridColumns);
        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    public void RowHeightManuallyEntered(int rowIndex, decimal percentChange)
    {
        var change = percentChange;
        if (rowIndex == this.GridRows.Max(e => e.RowNumber))
        {
            change *= -1;
            rowIndex--;
        }

        this.markerSettingsService.ChangeRowSize(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, rowIndex, this.markerArea,
            decimal.Round(change, 4));

        this.CalculateCellsDimensions();
        this.CreateGridDefinitions(this.GridRows, this.gridColumns);
        this.ReInitializeAfterChangeButtonsListRepresentation();
    }

    public void VerticalSplitterOnDragDeltaAction(int splitterAfterColumn, double dragDelta)
    {
        // The drag distance is turned into a percentage of the total column width; e.g. a drag of
        // 20 on a 400-wide grid is a 5 percent change.
        int sumGridHeight = this.gridColumns.Sum(column => column.Width);
        decimal percentChange = (decimal)dragDelta / (decimal)sumGridHeight * 100;

        this.markerSettingsService.ChangeColumnSize(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, splitterAfterColumn, this.markerArea,
            decimal.Round(percentChange, 4));

        // Dragging only recomputes sizes and refreshes the column definitions; the cells are not
        // recreated while a splitter is moving.
        this.CalculateCellsDimensions();
        this.RaisePropertyChanged(nameof(this.GridColumns));
    }

    public void HorizontalSplitterOnDragDeltaAction(int splitterAfterRow, double dragDelta)
    {
        // Same conversion as the vertical splitter, against the total row height.
        int sumGridHeight = this.GridRows.Sum(column => column.Height);
        decimal percentChange = (decimal)dragDelta / (decimal)sumGridHeight * 100;

        this.markerSettingsService.ChangeRowSize(this.markerMediaDimension, this.MarkerComponentsSettings, this.MediaHeight, splitterAfterRow, this.markerArea,
            decimal.Round(percentChange, 4));

        this.CalculateCellsDimensions();
        this.RaisePropertyChanged(nameof(this.GridRows));
    }

    public double GridHeight
    {
        // Totals are computed on each read from the current definitions, so they change only when
        // GridRows or GridColumns are replaced.
        get => this.GridRows.Sum(row => row.Height);
    }

    public double GridWidth
    {
        get => this.GridColumns.Sum(column => column.Width);
    }

    public void CreateGridDefinitions(ICollection<IDynamicGridRow> gridRows, ICollection<IDynamicGridColumn> gridColumns)
    {
        // ToArray copies each collection into a new array, which makes the reference-comparing
        // setters raise their notifications; a null input leaves the property null.
        this.GridRows = gridRows?.ToArray();
        this.GridColumns = gridColumns?.ToArray();
    }

    public Guid Id { get; }
}
