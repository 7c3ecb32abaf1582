/*
 * Combines the sequence and column view models into a checkable column that exposes its own
 * read-only row and column index.
 */
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views.Behavior;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IVariableSequenceColumnViewModel : ISequenceColumnViewModel, IColumnViewModel
	{
		bool IsChecked { get; set; }
		int RowIndex { get; }
		int ColumnIndex { get; }
	}
}
