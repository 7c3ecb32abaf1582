/*
 * Moves projects between the cloud HTTP service, a local temp file and the domain model, with the
 * adapter doing every conversion. Opening from the cloud decompresses the download, writes those
 * uncompressed bytes to the temp file, converts them and attaches logs. The temp-file methods then
 * read and write that same uncompressed form with no compression step. Error responses become
 * null, false or an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities;
using Norbeza.Cloud.Utilities.Models;
using Ralsalor.Cloud.Models;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    public class CloudFileService : ICloudFileService
    {
        private readonly ICloudAdapter _cloudAdapter;
        private readonly IFileWrapper _fileWrapper;
        private readonly ICloudHttpClientService _cloudHttpClientService;

        public CloudFileService(ICloudAdapter cloudAdapter, ICloudHttpClientService cloudHttpClientService, IFileWrapper fileWrapper)
        {
            _cloudAdapter = cloudAdapter;
            _cloudHttpClientService = cloudHttpClientService;
            _fileWrapper = fileWrapper;
        }

        #region ReadCloudFiles

        public async Task<IProject> OpenCloudFileAsync(string id, string tempFilePath)
        {
            // An error response returns null, which CloudProjectManager reports as an empty
            // project.
            var response = await _cloudHttpClientService.OpenCloudFileAsync(id);
            if (response.IsError)
            {
                return null;
            }
            var decompressed = _cloudAdapter.Decompress(response.Content.Bytes);
            // FileMode.Create replaces any earlier temp file, so the file holds only the latest
            // download.
            using (var fileStream = _fileWrapper.OpenStream(tempFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                await fileStream.WriteAsync(decompressed, 0, decompressed.Length);
            }
            var project = _cloudAdapter.ConvertRawToRalsalor(decompressed);
            // Logs are attached after conversion because they are matched against the converted
            // project's document ids.
            await _cloudAdapter.InitializeLogs(project, response.Content.Logs);
            return project;
        }

        public async Task<IProject> OpenTempFileAsync(string tempFilePath)
        {
            // The file is read back without decompression, which matches the uncompressed bytes
            // written by OpenCloudFileAsync and SaveProjectToTempAsync.
            using (var fileStream = _fileWrapper.OpenStream(tempFilePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None))
            {
                byte[] input = await ReadToEndAsync(fileStream);
                return _cloudAdapter.ConvertRawToRalsalor(input);
            }
        }

        public async Task<bool> SaveProjectToTempAsync(IProject project, string tempFilePath)
        {
            var rawCloud = _cloudAdapter.ConvertToRawCloud(project);
            // FileMode.Truncate empties the existing file first, so a smaller project leaves no
            // leftover bytes from the previous one.
            using (var fileStream = _fileWrapper.OpenStream(tempFilePath, FileMode.Truncate, FileAccess.ReadWrite, FileShare.None))
            {
                await fileStream.WriteAsync(rawCloud, 0, rawCloud.Length);
                return true;
            }
        }

        public static async Task<byte[]> ReadToEndAsync(Stream input)
        {
            using (var ms = new MemoryStream())
            {
                await input.CopyToAsync(ms);
                return ms.ToArray();
            }
        }

        public async Task<IList<UserAccess>> GetFileAccessAsync(string id)
        {
            var response = await _cloudHttpClientService.GetFileAccessAsync(id);
            // An error response yields an empty list, not null.
            return response.IsError ? new List<UserAccess>() : response.Content;
        }

        #endregion ReadCloudFiles

        #region SaveCloudFiles

        public async Task<CloudFileVersionModel> SaveCloudFileAsync(IProject project, string fileName, string fileId, IList<int> markingDocumentIds)
        {
            var rawCloud = _cloudAdapter.ConvertToRawCloud(project);
            var compressed = _cloudAdapter.Compress(rawCloud);
            // A null or empty fileId creates a new cloud file, and any other id overwrites that
            // file. Both calls receive the uncompressed bytes; the compressed array is used only
            // for its length.
            var response = string.IsNullOrEmpty(fileId)
                ? await _cloudHttpClientService.SaveCloudFileAsync(rawCloud, fileName, markingDocumentIds, compressed.Length)
                : await _cloudHttpClientService.OverwriteCloudFileAsync(rawCloud, fileName, fileId, markingDocumentIds, compressed.Length);
            // On error this returns null, and CloudProjectManager then leaves its VersionId
            // unchanged.
            return response.IsError ? null : response.Content;
        }

        public async Task<bool> ShareCloudFileAsync(string fileId, string userId, FileAccessRights fileAccessRights)
        {
            var response = await _cloudHttpClientService.ShareCloudFileAsync(fileId, userId, fileAccessRights);
            return !response.IsError;
        }

        public async Task<bool> UnshareCloudFileAsync(string fileId, string userId)
        {
            var response = await _cloudHttpClientService.UnshareCloudFileAsync(fileId, userId);
            return !response.IsError;
        }

        #endregion SaveCloudFiles

        #region Delete

        public async Task<bool> DeleteCloudFileAsync(string id)
        {
            var response = await _cloudHttpClientService.DeleteCloudFileAsync(id);
            return !response.IsError;
        }

        #endregion Delete
    }
}
