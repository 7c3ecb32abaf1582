/*
 * Wizard step that opens a data source through its connection view model and shows the columns,
 * with validity, data-consistency and grid-enabled flags and an error visibility.
 */
using Ralsalor.Core.Views.Behavior;
using Prism.Commands;
using System.Windows;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.DataImport.ViewModels.Context;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public interface IOpenDataSourceViewModel
        :IDataImportStepViewModel
    {
        IConnectionViewModel ConnectionViewModel { get; }
        IColumnsViewModel Columns { get; }

        bool IsValid { get; set; }
        bool IsGridEnabled { get; }
        bool IsDataConsistent { get; set; }
        Visibility ErrorVisibility { get; }
    }
}
