/*
 * Manages user import templates. The load dialog returns the picked template view model for a
 * step, saving stores a step under a name, listing filters by media dimension id, and deletion
 * goes by template id.
 */
using System.Collections.Generic;
using Ralsalor.DataImport.ViewModels;
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Core.Views;
using Ralsalor.Core.Controller;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IUserDataImportTemplateService
    {
        IUserDataImportTemplateViewModel OpenLoadDialog(IDataImportStepViewModel dataImportStepViewModel, INavigatorViewModelCore navigatorViewModel);

        void Save(IDataImportStepViewModel dataImportStepViewModel, string name);

        IList<IUserDataImportTemplateViewModel> GetForMediaDimensionId(int mediaDimensionId);

        void Delete(int templateId);
    }
}
