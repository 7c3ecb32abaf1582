/*
 * Column view model for RadGridView that can be linked to the grid column made for it and can
 * change its header with a change notification.
 */
using System.Runtime.CompilerServices;
using Telerik.Windows.Controls;

namespace Ralsalor.Core.Views.Behavior
{
    public class RadColumnViewModel : ColumnViewModel, IRadColumnViewModel
    {
        public RadColumnViewModel(string header) : base(header)
        {
        }

        public void SetHeader(string header)
        {
            Header = header;
            RaisePropertyChanged(nameof(Header));
        }

        /// <summary>
        /// Null until SetGridViewDataColumn links a column.
        /// </summary>
        public string UniqueName => Column?.UniqueName;

        public bool IsDynamic { get; protected set; }

        public GridViewDataColumn Column { get; set; }

        public void SetGridViewDataColumn(GridViewDataColumn gridViewDataColumn)
        {
            Column = gridViewDataColumn;
        }
    }
}
