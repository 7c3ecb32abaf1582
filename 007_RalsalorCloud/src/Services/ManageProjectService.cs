using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    /// <summary>
    /// Puts a marking document into a project for saving in the cloud: the document replaces the
    /// one with its id (a new one gets the next id), then its markers, settings and templates
    /// that still lack ids get free ones.
    /// </summary>
    public class ManageProjectService : IManageProjectService
    {
        private readonly IUpdateProjectService _updateProjectService;

        public ManageProjectService(IUpdateProjectService updateProjectService)
        {
            _updateProjectService = updateProjectService;
        }

        /// <summary>
        /// The document is placed first, so the project holds at least one document when the ids
        /// are given out.
        /// </summary>
        public IProject SaveMarkerSet(IProject project, IMarkingDocument markingDocument)
        {
            _updateProjectService.ReplaceMarkingDocumentInProject(project, markingDocument);
            _updateProjectService.InitializeIdInMarkers(project, markingDocument);
            _updateProjectService.InitializeIdInDocumentSettings(project, markingDocument);
            _updateProjectService.InitializeIdInTemplates(project, markingDocument);
            return project;
        }
    }
}
