/*
 * Loads project data for a read-only flag and opens a project while reporting its read-only
 * status. It also reads or applies schema migration and switches to the database named by the
 * given connection data.
 */
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Domain.Interfaces.Models;
using System.Threading.Tasks;

namespace Ralsalor.Business.Service.Connections
{
    public interface IProjectsAccessService
    {
        Task<ProjectData> GetProjectData(bool isReadonly);
        bool OpenProjectAndCheckReadonlyStatus(IConnectionData connectionData);
        IMigrationInfo GetMigrationInfo();
        void MigrateToLatestSchema();
        void SwitchDatabase(IConnectionData connectionData);
    }
}
