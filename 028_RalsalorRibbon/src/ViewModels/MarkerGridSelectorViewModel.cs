/*
 * Builds a grid of selector buttons, one per row/column pair, all sharing the injected command.
 * The constructor fills the full maxRows by maxColumns grid. After that, navigator-created and
 * media-changed events drive UpdateMarkerGrid. It collapses the grid to one cell when the media
 * dimension is a Pfl or Ppt kind and restores the full grid otherwise. isMediaBlocked records
 * which layout is showing, so the grid is rebuilt only when the layout switches. MaxRows and
 * MaxColumns expose the current layout, while the readonly fields keep the constructor's limits
 * for restoring.
 */
using System.Collections.ObjectModel;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;
using Prism.Events;
using Prism.Mvvm;

namespace Ralsalor.Ribbon.ViewModels;

public class MarkerGridSelectorViewModel : BindableBase
{
    private readonly StructDelegateCommand<CreateMarkerGridArg> command;

    private int selectedColumnsQty;
    private int selectedRowsQty;
    private bool isMediaBlocked;
    /// <summary>
    /// maxRows and maxColumns keep the constructor's limits; maxColumns1 and maxRows1 back the
    /// public properties for the layout actually shown.
    /// </summary>
    private readonly int maxRows;
    private readonly int maxColumns;
    private int maxColumns1;
    private int maxRows1;
    private readonly ObservableCollection<IGridSelectorButtonViewModel> gridCellsCollection;

    public MarkerGridSelectorViewModel(IEventAggregator eventAggregator, int maxColumns, int maxRows, StructDelegateCommand<CreateMarkerGridArg> command)
    {
        this.maxRows = maxRows;
        this.maxColumns = maxColumns;
        this.command = command;
        gridCellsCollection = new ObservableCollection<IGridSelectorButtonViewModel>();

        MaxColumns = maxColumns;
        MaxRows = maxRows;

        FillGridCellsCollection(maxRows, maxColumns);
        // The grid starts in its full, unblocked layout.
        isMediaBlocked = false;

        eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(OnNavigatorVmChanged);
        eventAggregator.GetEvent<ChangedMediaEvent>().Subscribe(OnChangedMediaChanged);
    }

    private void OnChangedMediaChanged(ChangedMediaData args)
    {
        if (args.Media == null)
        {
            // An event without media leaves the current grid unchanged.
            return;
        }

        UpdateMarkerGrid(args.Media);
    }

    private void OnNavigatorVmChanged(INavigatorViewModelCore navigatorVm)
    {
        if (navigatorVm?.DocumentMedia == null)
        {
            return;
        }

        UpdateMarkerGrid(navigatorVm.DocumentMedia);
    }

    private void UpdateMarkerGrid(IMedia media)
    {
        // Example: a 4 by 3 grid is showing and Ppt media arrives, so the second branch builds a 1
        // by 1 grid. Further Ppt media matches neither branch, and the next other media takes the
        // first branch and restores the 4 by 3 grid.
        bool needBlockMarking = IsMediaRequedTwoColors(media.MediaDimension);

        if (isMediaBlocked && !needBlockMarking)
        {
            FillGridCellsCollection(maxRows, maxColumns);
            isMediaBlocked = false;
            return;
        }

        if (!isMediaBlocked && needBlockMarking)
        {
            FillGridCellsCollection(1, 1);
            isMediaBlocked = true;
        }
    }

    private static bool IsMediaRequedTwoColors(IMediaDimension mediaDimension)
    {
        // The type pattern with "or" is true when the dimension implements either interface; null
        // yields false.
        return mediaDimension is IPflMediaDimension or IPptMediaDimension;
    }

    /// <summary>
    /// Cells are numbered from 1 and added row by row: rows 2 and columns 3 give (1,1), (1,2),
    /// (1,3), (2,1), (2,2), (2,3). Zero or negative counts leave the collection empty.
    /// </summary>
    private void FillGridCellsCollection(int rows, int columns)
    {
        // Setting the limits first lets bound views learn the new shape before the cells are
        // replaced.
        MaxRows = rows;
        MaxColumns = columns;
        // Clearing drops all old cell view models, so the earlier IsHighlighted states are
        // discarded.
        GridCellsCollection.Clear();

        for (int row = 1; row <= rows; row++)
        {
            for (int column = 1; column <= columns; column++)
            {
                var parameter = new CreateMarkerGridArg(row, column);
                var buttonViewModel = new GridSelectorButtonViewModel(parameter, command);
                GridCellsCollection.Add(buttonViewModel);
            }
        }
    }

    public int MaxColumns
    {
        get => maxColumns1;
        // The private setter means only FillGridCellsCollection changes the shown layout;
        // unchanged values raise no notification.
        private set
        {
            if (value == maxColumns1) return;
            maxColumns1 = value;
            RaisePropertyChanged();
        }
    }

    public int MaxRows
    {
        get => maxRows1;
        private set
        {
            if (value == maxRows1) return;
            maxRows1 = value;
            RaisePropertyChanged();
        }
    }

    public int SelectedColumnsQty
    {
        get => selectedColumnsQty;
        set
        {
            if (value == selectedColumnsQty) return;
            selectedColumnsQty = value;
            RaisePropertyChanged();
        }
    }

    public int SelectedRowsQty
    {
        get => selectedRowsQty;
        set
        {
            if (value == selectedRowsQty) return;
            selectedRowsQty = value;
            RaisePropertyChanged();
        }
    }

    public ObservableCollection<IGridSelectorButtonViewModel> GridCellsCollection => gridCellsCollection;
}
