/*
 * View model for a grid column that can be edited or deleted. Both commands take a ColumnContext,
 * which the column also exposes, and the column carries its own filter descriptor.
 */
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.ViewModels.Context;
using Prism.Commands;
using Telerik.Windows.Controls.GridView;

namespace Ralsalor.DataImport.View.Behavior
{
    public interface IEditableRadColumnViewModel:IRadColumnViewModel
    {
        DelegateCommand<ColumnContext> EditCommand { get; }

        DelegateCommand<ColumnContext> DeleteCommand { get; }

        ColumnContext ColumnContext { get; }

        IColumnFilterDescriptor ColumnFilterDescriptor { get; }
    }
}
