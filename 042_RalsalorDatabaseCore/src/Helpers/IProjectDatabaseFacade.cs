/*
 * Declares persistence operations: save, delete and list marking documents as marker sets, create
 * a project at a file path, and save projects.
 */
namespace Ralsalor.Database.Core.Helpers
{
    using System.Collections.Generic;
    using Ralsalor.Domain.Entities;

    public interface IProjectDatabaseFacade
    {
        bool SaveMarkerSet(IMarkingDocument markingDocument);

        void DeleteMarkerSet(IMarkingDocument markingDocument);

        IList<IMarkingDocument> GetAllMarkerSets();

        void CreateNewProject(string filePath, IProject project);

        void SaveProject(IProject project);
    }
}
