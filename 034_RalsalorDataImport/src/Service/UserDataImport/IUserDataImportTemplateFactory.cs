/*
 * Builds a user import template from a wizard step, stored under the given template name.
 */
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IUserDataImportTemplateFactory
    {
        IUserDataImportTemplate CreateFor(IDataImportStepViewModel dataImportStep, string templateName);
    }
}
