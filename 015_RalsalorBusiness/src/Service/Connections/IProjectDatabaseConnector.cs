/*
 * Saves and creates projects for the connection types it supports. It covers saving marker sets
 * and their data, saving a whole project, creating a new project at a file path, and deleting
 * marker sets.
 */
using Ralsalor.Business.Model.Connection;
using Ralsalor.Domain.Entities;
using System.Threading.Tasks;

namespace Ralsalor.Business.Service.Connections
{
    public interface IProjectDatabaseConnector
    {
        bool IsSupported(ConnectionType type);
        Task<bool> SaveMarkerSetAsync(IMarkingDocument markingDocument);
        Task<bool> SaveDataAsync(IMarkingDocument markingDocument, IProject project);
        Task<bool> DeleteMarkerSet(IMarkingDocument markingDocument);
        Task CreateNewProject(string filePath, IProject project);
        Task<bool> SaveProjectAsync(IProject project);
        /// <summary>
        /// Tells, from whether there are unsaved changes, if a save counts as long-running.
        /// </summary>
        bool IsLongRunningSave(bool hasUnsavedChanges);
        bool IsQuietSave(IConnectionData connectionData);
        bool IsBackstageSaveAsRequired { get; }
    }
}
