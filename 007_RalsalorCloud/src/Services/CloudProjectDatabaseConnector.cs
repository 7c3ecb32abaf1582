using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    /// <summary>
    /// Saves into the open cloud file: every save puts the document into its project and uploads
    /// the whole project over the file, listing all of its documents.
    /// </summary>
    public class CloudProjectDatabaseConnector : IProjectDatabaseConnector
    {
        private readonly ICloudProjectManager _cloudProjectManager;
        private readonly IManageProjectService _manageProjectService;
        private readonly ICloudAdapter _cloudAdapter;
        private readonly IFileWrapper _fileWrapper;

        public CloudProjectDatabaseConnector(ICloudProjectManager cloudProjectManager, IManageProjectService manageProjectService,
            ICloudAdapter cloudAdapter, IFileWrapper fileWrapper)
        {
            _cloudProjectManager = cloudProjectManager;
            _manageProjectService = manageProjectService;
            _cloudAdapter = cloudAdapter;
            _fileWrapper = fileWrapper;
        }

        public bool IsSupported(ConnectionType type) => ConnectionType.Cloud == type;

        public Task<bool> SaveMarkerSetAsync(IMarkingDocument markingDocument) => SaveDataAsync(markingDocument, markingDocument.Project);

        public Task<bool> SaveDataAsync(IMarkingDocument markingDocument, IProject project) =>
            SaveProjectAsync(_manageProjectService.SaveMarkerSet(project ?? markingDocument.Project, markingDocument));

        public Task<bool> DeleteMarkerSet(IMarkingDocument markingDocument)
        {
            markingDocument.Project.Documents.Remove(markingDocument);
            return SaveProjectAsync(markingDocument.Project);
        }

        /// <summary>
        /// False when the server did not take the file.
        /// </summary>
        public async Task<bool> SaveProjectAsync(IProject project)
        {
            var result = await _cloudProjectManager.SaveToCloudAsync(project, project.Documents.Select(document => document.Id).ToList());
            return result != null;
        }

        /// <summary>
        /// Uploading takes a while, so unsaved changes hold the application open until it is done.
        /// </summary>
        public bool IsLongRunningSave(bool hasUnsavedChanges) => hasUnsavedChanges;

        public bool IsQuietSave(IConnectionData connectionData) => false;

        public bool IsBackstageSaveAsRequired => false;

        /// <summary>
        /// Writes the project in the cloud format to the connection's local file.
        /// </summary>
        public Task CreateNewProject(string filePath, IProject project)
        {
            _fileWrapper.WriteAllBytes(filePath, _cloudAdapter.ConvertToRawCloud(project));
            return Task.CompletedTask;
        }
    }
}
