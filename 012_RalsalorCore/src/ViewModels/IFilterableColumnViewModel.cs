/*
 * A column view model with an index, the selected filter strings and an apply command, initialized
 * from a list of IExcelColumnFilter.
 */
using System.Collections.ObjectModel;
using Ralsalor.Core.Models;
using Ralsalor.Core.Views.Behavior;
using Prism.Commands;

namespace Ralsalor.Core.ViewModels
{
    public interface IFilterableColumnViewModel : IColumnViewModel
    {
        int Index { get; }

        ObservableCollection<string> SelectedFilters { get; set; }

        DelegateCommand ApplyCommand { get; }

        void Initialize(System.Collections.Generic.IList<IExcelColumnFilter> columnFilters);
    }
}
