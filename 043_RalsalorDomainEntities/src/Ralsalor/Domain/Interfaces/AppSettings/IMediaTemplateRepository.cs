/*
 * Template lookups keyed by media dimension id and device id, returning the default template, one
 * template by name, or all of them; this repository does not extend IBaseRepository.
 */
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    public interface IMediaTemplateRepository
    {
        IMediaTemplate GetDefaultTemplate(int mediaDimensionId, int deviceId);
        IMediaTemplate GetBy(int mediaDimensionId, int deviceId, string name);
        IList<IMediaTemplate> GetFor(int mediaDimensionId, int deviceId);
    }
}
