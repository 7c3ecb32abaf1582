/*
 * Media repository that adds a lookup by device ids, passed as a non-generic collection.
 */
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections;
using System.Collections.Generic;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    public interface IMediaRepository : IBaseRepository<IMedia>
    {
        IList<IMedia> GetBySupportedPrinterIds(ICollection deviceIds);
    }
}
