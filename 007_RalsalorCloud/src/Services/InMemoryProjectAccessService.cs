using System.Collections.Generic;
using System.Threading.Tasks;
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces.Models;

namespace Ralsalor.Cloud.Services
{
    /// <summary>
    /// A project not yet saved anywhere lives in a temp file in the cloud format
    /// (InMemoryConnectionData.FilePath); it is read back from there. Nothing is locked and no
    /// project database file belongs to the connection.
    /// </summary>
    public class InMemoryProjectAccessService : IProjectAccessService
    {
        private readonly ICloudProjectManager _cloudProjectManager;

        public InMemoryProjectAccessService(ICloudProjectManager cloudProjectManager)
        {
            _cloudProjectManager = cloudProjectManager;
        }

        public bool IsSupported(ConnectionType type) => ConnectionType.InMemory == type;

        public string GetProjectDbFilePath(IConnectionData connectionData) => null;

        public bool SetConnectionLock(IConnectionData connectionData) => true;

        public bool RemoveConnectionLock(IConnectionData connectionData) => true;

        public bool OpenProjectAndCheckReadonlyStatus(IConnectionData connectionData) => connectionData.IsReadonly;

        /// <summary>
        /// A temp file holding JSON null gives no project and so an empty list.
        /// </summary>
        public async Task<ProjectData> GetProjectDataAsync(bool isReadonly)
        {
            var project = await _cloudProjectManager.ReadProjectFromTempAsync();
            return new ProjectData(project == null ? new List<IProject>() : new List<IProject> { project }, isReadonly);
        }

        public IMigrationInfo GetMigrationInfo() => new CloudMigrationInfo();

        public void MigrateToLatestSchema()
        {
        }
    }
}
