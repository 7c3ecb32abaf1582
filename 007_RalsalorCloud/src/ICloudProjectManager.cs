/*
 * Declares project storage operations. These are reading projects from the cloud, reading and
 * saving a temporary copy, clearing a lock by id, saving to the cloud as a new or named existing
 * file with selected marking document ids, and deleting a file by metadata id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Models;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud
{
    public interface ICloudProjectManager
    {
        Task<IList<IProject>> ReadProjectFromCloudAsync(CloudConnectionData connection);
        Task<IProject> ReadProjectFromTempAsync();
        Task<bool> SaveProjectToTempAsync(IProject project);
        Task ClearCloudLock(string lockId);
        Task<CloudFileVersionModel> SaveToCloudAsync(IProject project, IList<int> markingDocumentIds);
        Task<CloudFileVersionModel> SaveToCloudAsync(IProject project, string fileName, string existingFileId, IList<int> markingDocumentIds);
        Task<bool> DeleteFileAsync(string metadataId);
    }
}
