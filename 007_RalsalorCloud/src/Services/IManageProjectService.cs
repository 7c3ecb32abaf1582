/*
 * Declares saving a marking document's marker set into a project and returning the project.
 */
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    public interface IManageProjectService
    {
        IProject SaveMarkerSet(IProject project, IMarkingDocument markingDocument);
    }
}
