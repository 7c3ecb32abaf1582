/*
 * Wizard step that shows imported rows in a QueryableCollectionView and manages columns: create,
 * edit and delete commands, the available columns, and the parts, name and preview strings of a
 * new column.
 */
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.ViewModels.Context;
using Prism.Commands;
using System.Collections.ObjectModel;
using Telerik.Windows.Data;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public interface IDataEditingViewModel : IDataImportStepViewModel
    {
        DelegateCommand CreateNewColumn { get; }
        /// <summary>
        /// Edit and delete both take the target column's ColumnContext, the same shape as the
        /// IEditableRadColumnViewModel commands.
        /// </summary>
        DelegateCommand<ColumnContext> EditColumnCommand { get; }
        DelegateCommand<ColumnContext> DeleteColumnCommand { get; }
        QueryableCollectionView RowsViewModel { get; }
        IColumnsViewModel Columns { get; }
        ObservableCollection<IDataEditorColumnViewModel> AvailableColumns { get; }
        ObservableCollection<IDataEditorColumnViewModel> NewColumnParts { get; }
        ObservableCollection<string> NewColumnPreview { get; }
        string NewColumnName { get; set; }

        void LoadState();
    }
}
