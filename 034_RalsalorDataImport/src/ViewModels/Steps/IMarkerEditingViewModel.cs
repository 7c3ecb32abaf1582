/*
 * Wizard step for editing markers: the columns, a validity flag with a list of error messages, a
 * copy-to-clipboard command and a settings area view model.
 */
using System.Collections.ObjectModel;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Views.Behavior;
using Ralsalor.DataImport.ViewModels.Context;
using Prism.Commands;
using System.Windows;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.DataImport.ViewModels.Steps
{
    public interface IMarkerEditingViewModel : IDataImportStepViewModel
    {
        IColumnsViewModel Columns { get; }
        bool IsValid { get; }
        ObservableCollection<string> ValidationErrors { get; }
        DelegateCommand CopyToClipboardCommand { get; }
        ISettingsAreaViewModel SettingsAreaViewModel { get; }
    }
}
