using System.Threading.Tasks;
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Domain.Interfaces.Models;

namespace Ralsalor.Cloud.Services
{
    /// <summary>
    /// Cloud projects are read from the server under its edit lock, which CloudProjectManager
    /// takes when it reads the project and releases on the next opened project; nothing is locked
    /// on this machine and no project database file belongs to the connection.
    /// </summary>
    public class CloudProjectAccessService : IProjectAccessService
    {
        private readonly ICloudProjectManager _cloudProjectManager;
        private readonly IConnectionDataStorage _connectionDataStorage;

        public CloudProjectAccessService(ICloudProjectManager cloudProjectManager, IConnectionDataStorage connectionDataStorage)
        {
            _cloudProjectManager = cloudProjectManager;
            _connectionDataStorage = connectionDataStorage;
        }

        public bool IsSupported(ConnectionType type) => ConnectionType.Cloud == type;

        public string GetProjectDbFilePath(IConnectionData connectionData) => null;

        public bool SetConnectionLock(IConnectionData connectionData) => true;

        public bool RemoveConnectionLock(IConnectionData connectionData) => true;

        /// <summary>
        /// A file shared with read access only opens read-only.
        /// </summary>
        public bool OpenProjectAndCheckReadonlyStatus(IConnectionData connectionData) => connectionData.IsReadonly;

        /// <summary>
        /// The list is empty when the lock or the download failed.
        /// </summary>
        public async Task<ProjectData> GetProjectDataAsync(bool isReadonly) =>
            new ProjectData(await _cloudProjectManager.ReadProjectFromCloudAsync((CloudConnectionData) _connectionDataStorage.ConnectionData), isReadonly);

        /// <summary>
        /// Old cloud content is repaired while it is read, so there is no schema to migrate.
        /// </summary>
        public IMigrationInfo GetMigrationInfo() => new CloudMigrationInfo();

        public void MigrateToLatestSchema()
        {
        }
    }
}
