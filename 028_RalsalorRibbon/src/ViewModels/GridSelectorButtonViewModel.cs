/*
 * Holds one grid cell's row/column argument together with the command shared by every cell.
 * IsHighlighted raises a change notification only when its value differs.
 */
using Ralsalor.Business.Service;
using Ralsalor.Core;
using Prism.Mvvm;

namespace Ralsalor.Ribbon.ViewModels;

public class GridSelectorButtonViewModel : BindableBase, IGridSelectorButtonViewModel
{
    private bool isHighlighted;
    private readonly CreateMarkerGridArg parameter;
    private readonly StructDelegateCommand<CreateMarkerGridArg> command;

    public GridSelectorButtonViewModel(CreateMarkerGridArg parameter, StructDelegateCommand<CreateMarkerGridArg> command)
    {
        this.parameter = parameter;
        this.command = command;
    }

    public CreateMarkerGridArg Parameter => parameter;

    public bool IsHighlighted
    {
        get => isHighlighted;
        set
        {
            // Skipping equal values keeps bindings from getting redundant notifications.
            if (value == isHighlighted) return;
            isHighlighted = value;
            RaisePropertyChanged();
        }
    }

    public StructDelegateCommand<CreateMarkerGridArg> CreateMarkerWithGridCommand => command;
}
