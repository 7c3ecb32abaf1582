/*
 * Declares replacing a marking document in a project. It also declares three steps that initialize
 * ids in a document's markers, document settings and templates against that project.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    public interface IUpdateProjectService
    {
        IProject ReplaceMarkingDocumentInProject(
            IProject project, IMarkingDocument markingDocument);

        void InitializeIdInMarkers(IProject project, IMarkingDocument markingDocument);
        void InitializeIdInDocumentSettings(IProject project, IMarkingDocument markingDocument);
        void InitializeIdInTemplates(IProject project, IMarkingDocument markingDocument);
    }
}
