/*
 * Holds the column view models for a grid. ColumnsCreated is a hook that DynamicColumnsManagerBase
 * calls after it adds the initial columns.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Ralsalor.Core.Views.Behavior
{
    public class ColumnsViewModel : BindableBase, IColumnsViewModel
    {
        public ColumnsViewModel(params IColumnViewModel[] columns)
        {
            Columns = new ObservableCollection<IColumnViewModel>(columns);
        }

        public ObservableCollection<IColumnViewModel> Columns { get; }

        public virtual void ColumnsCreated()
        {
            // The default does nothing
        }
    }
}
