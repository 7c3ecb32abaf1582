/*
 * Adds a checked flag and read-only row and column indices to a sequence column view model.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views.Behavior;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public interface IVariableSequenceColumnViewModel : ISequenceColumnViewModel, IColumnViewModel
    {
        bool IsChecked { get; set; }
        int RowIndex { get; }
        int ColumnIndex { get; }
    }
}
