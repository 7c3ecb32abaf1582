/*
 * Declares file operations keyed by cloud file id. These are reading access lists, opening a cloud
 * file or temporary path into a project, saving to a temporary path, sharing or unsharing with a
 * user, saving under a name with selected marking document ids, and deleting.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Models;
using Ralsalor.Cloud.Models;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    public interface ICloudFileService
    {
        Task<IList<UserAccess>> GetFileAccessAsync(string id);
        Task<IProject> OpenCloudFileAsync(string id, string tempFilePath);
        Task<IProject> OpenTempFileAsync(string tempFilePath);
        Task<bool> SaveProjectToTempAsync(IProject project, string tempFilePath);
        Task<bool> ShareCloudFileAsync(string fileId, string userId, FileAccessRights fileAccessRights);
        Task<bool> UnshareCloudFileAsync(string fileId, string userId);
        Task<CloudFileVersionModel> SaveCloudFileAsync(IProject project, string fileName, string fileId, IList<int> markingDocumentIds);
        Task<bool> DeleteCloudFileAsync(string id);
    }
}
