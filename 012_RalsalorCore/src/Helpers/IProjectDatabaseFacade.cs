/*
 * Declares the storage operations for marker sets (save, delete, list all) and for creating and
 * saving projects. SaveMarkerSet reports its outcome as a bool.
 */
using Ralsalor.Domain.Entities;
using System.Collections.Generic;

namespace Ralsalor.Core.Helpers
{
    public interface IProjectDatabaseFacade
    {
        bool SaveMarkerSet(IMarkingDocument markingDocument);

        void DeleteMarkerSet(IMarkingDocument markingDocument);

        IList<IMarkingDocument> GetAllMarkerSets();

        void CreateNewProject(string filePath, IProject project);

        void SaveProject(IProject project);
    }
}
