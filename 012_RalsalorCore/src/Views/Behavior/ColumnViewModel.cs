/*
 * Column description holding a header text that derived classes may replace.
 */
using Prism.Mvvm;

namespace Ralsalor.Core.Views.Behavior
{
    public class ColumnViewModel : BindableBase, IColumnViewModel
    {
        public ColumnViewModel(string header)
        {
            Header = header;
        }

        public string Header { get; protected set; }
    }
}
