using System.Collections.ObjectModel;

namespace Ralsalor.Core.Views.Behavior
{
    /// <summary>
    /// The columns a grid shows; the column managers follow additions to the collection.
    /// </summary>
    public interface IColumnsViewModel
    {
        ObservableCollection<IColumnViewModel> Columns { get; }

        /// <summary>
        /// Called once the grid has its initial columns.
        /// </summary>
        void ColumnsCreated();
    }
}
