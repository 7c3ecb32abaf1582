using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    /// <summary>
    /// Keeps a project that is not saved anywhere yet in its temp file (cloud format). Saves are
    /// quiet, and keeping the project needs a Save As.
    /// </summary>
    public class InMemoryProjectDatabaseConnector : IProjectDatabaseConnector
    {
        private readonly ICloudProjectManager _cloudProjectManager;
        private readonly IManageProjectService _manageProjectService;
        private readonly ICloudAdapter _cloudAdapter;
        private readonly IFileWrapper _fileWrapper;

        public InMemoryProjectDatabaseConnector(ICloudProjectManager cloudProjectManager, IManageProjectService manageProjectService,
            ICloudAdapter cloudAdapter, IFileWrapper fileWrapper)
        {
            _cloudProjectManager = cloudProjectManager;
            _manageProjectService = manageProjectService;
            _cloudAdapter = cloudAdapter;
            _fileWrapper = fileWrapper;
        }

        public bool IsSupported(ConnectionType type) => ConnectionType.InMemory == type;

        public Task<bool> SaveMarkerSetAsync(IMarkingDocument markingDocument) => SaveDataAsync(markingDocument, markingDocument.Project);

        public Task<bool> SaveDataAsync(IMarkingDocument markingDocument, IProject project) =>
            SaveProjectAsync(_manageProjectService.SaveMarkerSet(project ?? markingDocument.Project, markingDocument));

        public Task<bool> DeleteMarkerSet(IMarkingDocument markingDocument)
        {
            markingDocument.Project.Documents.Remove(markingDocument);
            return SaveProjectAsync(markingDocument.Project);
        }

        /// <summary>
        /// Overwrites the temp file of the open connection.
        /// </summary>
        public Task<bool> SaveProjectAsync(IProject project) => _cloudProjectManager.SaveProjectToTempAsync(project);

        /// <summary>
        /// The project is lost when the application closes, so closing always waits for the save.
        /// </summary>
        public bool IsLongRunningSave(bool hasUnsavedChanges) => true;

        public bool IsQuietSave(IConnectionData connectionData) => true;

        public bool IsBackstageSaveAsRequired => true;

        /// <summary>
        /// The documents get their ids first (a new project's documents have none), so each keeps
        /// its own id in the file.
        /// </summary>
        public Task CreateNewProject(string filePath, IProject project)
        {
            foreach (var markingDocument in project.Documents.ToList())
            {
                _manageProjectService.SaveMarkerSet(project, markingDocument);
            }
            _fileWrapper.WriteAllBytes(filePath, _cloudAdapter.ConvertToRawCloud(project));
            return Task.CompletedTask;
        }
    }
}
