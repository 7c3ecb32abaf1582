/*
 * Sends each project operation to the one injected IProjectAccessService whose IsSupported accepts
 * the connection type; Single throws if none or several match. The current connection lives in the
 * shared IConnectionDataStorage. OpenProjectAndCheckReadonlyStatus sets it, and GetProjectData,
 * GetMigrationInfo and MigrateToLatestSchema read it, so a project must be opened before those are
 * called. SwitchDatabase uses only the connection passed to it.
 */
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Database;
using Ralsalor.Domain.Interfaces.Models;

namespace Ralsalor.Business.Service.Connections
{
    public class ProjectsAccessService : IProjectsAccessService
    {
        private readonly IConnectionDataStorage _ConnectionDataStorage;

        private readonly IProjectAccessService[] _ProjectAccessServices;

        private readonly ISwitchableDatabaseSessionManager _SwitchableDatabaseSessionManager;

        public ProjectsAccessService(IConnectionDataStorage connectionDataStorage, IProjectAccessService[] projectAccessServices,
            ISwitchableDatabaseSessionManager switchableDatabaseSessionManager)
        {
            _ConnectionDataStorage = connectionDataStorage;
            _ProjectAccessServices = projectAccessServices;
            _SwitchableDatabaseSessionManager = switchableDatabaseSessionManager;
        }

        /// <summary>
        /// The service is chosen by the stored connection's type, so reading Type throws while no
        /// connection has been stored.
        /// </summary>
        public async Task<ProjectData> GetProjectData(bool isReadonly) =>
            await _ProjectAccessServices.Single(service => service.IsSupported(_ConnectionDataStorage.ConnectionData.Type)).GetProjectDataAsync(isReadonly)
            ;

        public bool OpenProjectAndCheckReadonlyStatus(IConnectionData connectionData)
        {
            var previousConnectionData = _ConnectionDataStorage.ConnectionData;
            // The previous connection's lock is released before the new one is taken, so switching
            // projects does not keep the old lock held.
            if (previousConnectionData != null)
            {
                _ProjectAccessServices.Single(service => service.IsSupported(previousConnectionData.Type))
                    .RemoveConnectionLock(previousConnectionData);
            }

            var newAccessor = _ProjectAccessServices.Single(service => service.IsSupported(connectionData.Type));
            var lockSet = newAccessor.SetConnectionLock(connectionData);

            // If the new lock cannot be taken, false is returned and the stored connection is not
            // replaced.
            if (!lockSet)
            {
                return false;
            }

            // The connection is stored only after its lock succeeded; the result is the new
            // accessor's read-only status.
            _ConnectionDataStorage.ConnectionData = connectionData;
            return newAccessor.OpenProjectAndCheckReadonlyStatus(connectionData);
        }

        public IMigrationInfo GetMigrationInfo() =>
            _ProjectAccessServices.Single(service => service.IsSupported(_ConnectionDataStorage.ConnectionData.Type)).GetMigrationInfo();

        public void MigrateToLatestSchema() =>
            _ProjectAccessServices.Single(service => service.IsSupported(_ConnectionDataStorage.ConnectionData.Type)).MigrateToLatestSchema();

        /// <summary>
        /// Asks the matching service for the database file path of the given connection and points
        /// the session manager at it; the stored connection and the locks are left as they are.
        /// </summary>
        public void SwitchDatabase(IConnectionData connectionData)
        {
            var projectDbFilePath = _ProjectAccessServices.Single(service => service.IsSupported(connectionData.Type)).GetProjectDbFilePath(connectionData);
            _SwitchableDatabaseSessionManager.SwitchDatabase(projectDbFilePath);
        }
    }
}
