/*
 * Applies a stored user import template to a wizard step, with the marker template passed as a
 * separate string.
 */
using Ralsalor.DataImport.ViewModels.Steps;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.DataImport.Service.UserDataImport
{
    public interface IDataImportTemplateChangeService
    {
        void Apply(IUserDataImportTemplate template, string markerTemplate, IDataImportStepViewModel step);
    }
}
