/*
 * Column view model for a dynamic, user-editable grid column that carries a ColumnContext. It
 * routes edit and delete to the data editing view model's commands and exposes the attached grid
 * column's filter descriptor. Only the two-argument constructor supplies the editing view model
 * that the command properties read.
 */
using Prism.Commands;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.ViewModels.Context;
using Ralsalor.DataImport.ViewModels.Steps;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Ralsalor.DataImport.View.Behavior
{
    public class EditableRadColumnViewModel : RadColumnViewModel, IEditableRadColumnViewModel
    {
        private IDataEditingViewModel _dataEditingViewModel;
        private ColumnContext _columnContext;

        public EditableRadColumnViewModel(string header) : base(header)
        {
        }

        public EditableRadColumnViewModel(IDataEditingViewModel dataEditingViewModel, ColumnContext columnContext) : base(columnContext.Name)
        {
            _dataEditingViewModel = dataEditingViewModel;
            IsDynamic = true;
            _columnContext = columnContext;
        }

        /// <summary>
        /// Hands out the editing view model's own command, so every editable column binds the same
        /// command instance.
        /// </summary>
        public DelegateCommand<ColumnContext> EditCommand => _dataEditingViewModel.EditColumnCommand;

        public DelegateCommand<ColumnContext> DeleteCommand => _dataEditingViewModel.DeleteColumnCommand;

        public ColumnContext ColumnContext => _columnContext;

        /// <summary>
        /// Null while no column is attached; an attached column must be a GridViewColumn for the
        /// cast to succeed.
        /// </summary>
        public IColumnFilterDescriptor ColumnFilterDescriptor => ((GridViewColumn)Column)?.ColumnFilterDescriptor;
    }
}
