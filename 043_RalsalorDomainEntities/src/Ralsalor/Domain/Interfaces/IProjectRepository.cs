/*
 * Project repository that adds a GetAllFetch listing, a migration check that returns two flags,
 * and a schema repair call.
 */
using System.Collections.Generic;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces.Models;

namespace Ralsalor.Domain.Interfaces
{
    public interface IProjectRepository : IBaseRepository<IProject>
    {
        IList<IProject> GetAllFetch();
        IMigrationInfo IsMigrationNeeded();
        void RepairSchema();
    }
}
