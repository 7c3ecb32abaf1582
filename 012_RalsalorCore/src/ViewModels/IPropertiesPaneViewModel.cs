/*
 * Activable properties pane that lists cell data types. It holds the selected type, a flag for an
 * editable cell being selected, and an apply data source command.
 */
using Prism.Commands;
using System.Collections.ObjectModel;

namespace Ralsalor.Core.ViewModels
{
    public interface IPropertiesPaneViewModel : IActivablePaneViewModel
    {
        ObservableCollection<ICellDataTypeViewModel> CellDataTypes { get; set; }

        ICellDataTypeViewModel SelectedCellDataType { get; set; }

        bool EditableCellIsSelected { get; set; }

        DelegateCommand ApplyDataSourceCommand { get; }
    }
}
