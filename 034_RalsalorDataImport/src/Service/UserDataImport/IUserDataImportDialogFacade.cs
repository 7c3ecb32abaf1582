/*
 * Creates the template picker dialog's view and its view model through two separate methods.
 */
using Ralsalor.DataImport.View;
using Ralsalor.DataImport.ViewModels;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IUserDataImportDialogFacade
    {
        IUserDataImportTemplatePickerView CreateUserDataImportTemplateView();

        IUserDataImportTemplatePickerViewModel CreateUserDataImportTemplateViewModel();
    }
}
