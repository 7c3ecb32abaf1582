/*
 * Declares the HTTP-level file calls, each returning an ICloudResponse that carries content or an
 * error. Saving takes the bytes, a file name, marking document ids and a compressed size, and
 * overwriting also takes the existing file id. Other calls read file info and access lists, share,
 * unshare and delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Models;
using Ralsalor.Cloud.Models;

namespace Ralsalor.Cloud.Services
{
    public interface ICloudHttpClientService
    {
        Task<ICloudResponse<CloudFileContent>> OpenCloudFileAsync(string id);
        Task<ICloudResponse<CloudFileVersionModel>> SaveCloudFileAsync(byte[] byteArray, string fileName, IList<int> markingDocumentIds, long compressedSize);
        Task<ICloudResponse<CloudFileVersionModel>> OverwriteCloudFileAsync(byte[] byteArray, string fileName, string id, IList<int> markingDocumentIds, long compressedSize);
        Task<ICloudResponse<CloudFileInfo>> GetFileInfoAsync(string id);
        Task<ICloudResponse<IList<UserAccess>>> GetFileAccessAsync(string id);
        Task<ICloudResponse<bool>> ShareCloudFileAsync(string fileId, string userId, FileAccessRights accessRights);
        Task<ICloudResponse<bool>> UnshareCloudFileAsync(string fileId, string userId);
        Task<ICloudResponse<bool>> DeleteCloudFileAsync(string id);
    }
}
