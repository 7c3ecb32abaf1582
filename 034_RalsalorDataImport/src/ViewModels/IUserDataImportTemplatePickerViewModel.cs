/*
 * Modal dialog for choosing or deleting a saved import template. It is set up through Initialize
 * with a wizard step and a navigator, keeps the current pick in SelectedTemplate, and has a
 * settable marker controller.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Views;
using Ralsalor.DataImport.ViewModels.Steps;
using Prism.Commands;

namespace Ralsalor.DataImport.ViewModels
{
    public interface IUserDataImportTemplatePickerViewModel : IModalDialogViewModel
    {
        void Initialize(IDataImportStepViewModel dataImportStepViewModel, INavigatorViewModelCore navigatorViewModel);

        DelegateCommand SelectCommand { get; }

        DelegateCommand DeleteTemplateCommand { get; }
       
        IMarkerController Controller { get; set; }
        IUserDataImportTemplateViewModel SelectedTemplate { get; set; }
    }
}
