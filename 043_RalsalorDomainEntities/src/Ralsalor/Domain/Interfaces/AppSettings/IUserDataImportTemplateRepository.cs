/*
 * Import-template repository that adds a lookup of all templates for one media dimension id.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    public interface IUserDataImportTemplateRepository : IBaseRepository<IUserDataImportTemplate>
    {
        IList<IUserDataImportTemplate> GetForMediaDimensionId(int mediaDimensionId);
    }
}
