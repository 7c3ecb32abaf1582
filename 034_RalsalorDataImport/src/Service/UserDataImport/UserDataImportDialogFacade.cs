/*
 * Wraps two injected delegates that create the template picker view and its view model. Each
 * method only invokes its delegate, so the two objects come back unconnected. The caller must
 * initialize the view model and assign it to the view, as
 * UserDataImportTemplateService.OpenLoadDialog does.
 */
using System;
using Ralsalor.DataImport.View;
using Ralsalor.DataImport.ViewModels;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public class UserDataImportDialogFacade : IUserDataImportDialogFacade
    {
        private readonly Func<IUserDataImportTemplatePickerView> _createUserDataImportTemplateView;
        private readonly Func<IUserDataImportTemplatePickerViewModel> _createUserDataImportTemplateViewModel;

        public UserDataImportDialogFacade(
            Func<IUserDataImportTemplatePickerView> createUserDataImportTemplateView,
            Func<IUserDataImportTemplatePickerViewModel> createUserDataImportTemplateViewModel)
        {
            _createUserDataImportTemplateView = createUserDataImportTemplateView;
            _createUserDataImportTemplateViewModel = createUserDataImportTemplateViewModel;
        }

        public IUserDataImportTemplatePickerView CreateUserDataImportTemplateView()
        {
            return _createUserDataImportTemplateView();
        }

        public IUserDataImportTemplatePickerViewModel CreateUserDataImportTemplateViewModel()
        {
            return _createUserDataImportTemplateViewModel();
        }
    }
}
