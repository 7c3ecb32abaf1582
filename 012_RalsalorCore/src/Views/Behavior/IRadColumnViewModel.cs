using Telerik.Windows.Controls;

namespace Ralsalor.Core.Views.Behavior
{
    /// <summary>
    /// A column shown in a RadGridView; it knows the grid column made for it.
    /// </summary>
    public interface IRadColumnViewModel : IColumnViewModel
    {
        /// <summary>
        /// Dynamic columns are added by the user and get a header from a template.
        /// </summary>
        bool IsDynamic { get; }

        string UniqueName { get; }

        GridViewDataColumn Column { get; }

        void SetHeader(string header);

        void SetGridViewDataColumn(GridViewDataColumn gridViewDataColumn);
    }
}
