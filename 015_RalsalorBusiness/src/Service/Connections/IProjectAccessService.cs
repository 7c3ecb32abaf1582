/*
 * Opens a project through a connection. It checks whether a connection type is supported, resolves
 * the project database file path, and sets or removes a connection lock. It can also open the
 * project while reporting its read-only status, load project data asynchronously for a read-only
 * flag, and read or apply schema migration.
 */
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Domain.Interfaces.Models;
using System.Threading.Tasks;

namespace Ralsalor.Business.Service.Connections
{
    public interface IProjectAccessService
    {
        bool IsSupported(ConnectionType type);

        string GetProjectDbFilePath(IConnectionData connectionData);
        bool SetConnectionLock(IConnectionData connectionData);
        bool RemoveConnectionLock(IConnectionData connectionData);
        bool OpenProjectAndCheckReadonlyStatus(IConnectionData connectionData);
        Task<ProjectData> GetProjectDataAsync(bool isReadonly);
        IMigrationInfo GetMigrationInfo();
        void MigrateToLatestSchema();
    }
}
