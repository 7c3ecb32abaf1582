/*
 * Sends the cloud file requests through a bearer-authorized client to URIs built on the configured
 * cloud address, forced to HTTPS. Every reply passes through ReadResponseAsync: a missing response
 * becomes the connection message, a failed status becomes its "code reason" text, and anything
 * else is deserialized as the server's CloudResponse envelope. Opening a file takes two requests,
 * one for metadata and one to download the file. GetError is internal so that CloudPingService
 * reports transport failures the same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Models;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Authorization.Services;
using Ralsalor.Business.Factories;
using Ralsalor.Business.Properties;
using Ralsalor.Cloud.Models;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Cloud.Services
{
    /// <summary>
    /// Cloud file requests over bearer HTTP to {cloudApiUrl}/Cloud/...; the server answers with a
    /// CloudResponse envelope. A missing response or a failed status becomes an Error.
    /// </summary>
    public class CloudHttpClientService : ICloudHttpClientService
    {
        private readonly IHttpClientWithBearerAuthorization _httpClientService;
        private readonly IDomainConfigurationService _domainConfigurationService;
        private readonly ISerializer _serializer;

        public CloudHttpClientService(IHttpClientWithBearerAuthorization httpClientService, IDomainConfigurationService domainConfigurationService,
            ISerializer serializer)
        {
            _httpClientService = httpClientService;
            _domainConfigurationService = domainConfigurationService;
            _serializer = serializer;
        }

        /// <summary>
        /// The server answers with a safe download link and the file's logs; the stored (compressed)
        /// bytes are then fetched from the link without the token.
        /// </summary>
        public async Task<ICloudResponse<CloudFileContent>> OpenCloudFileAsync(string id)
        {
            // The metadata request comes first, and an error ends the call before any download.
            var response = await ReadResponseAsync<SafeFileModel>(
                await _httpClientService.GetWithTokenAsync(CreateUri("/Cloud/file", "id", id), UserAgentStaticFactory.UserAgent));
            if (response.IsError)
            {
                // Only Error is carried over, so Content keeps its default.
                return new CloudResponse<CloudFileContent> { Error = response.Error };
            }

            // SafeUrl must be an absolute URI, or the Uri constructor throws. The download uses
            // GetAsync, which sends no token.
            var download = await _httpClientService.GetAsync(new Uri(response.Content.SafeUrl), UserAgentStaticFactory.UserAgent);
            // A null download gives the connection message, and a failed one gives text such as
            // "404 Not Found".
            if (download == null || !download.IsSuccessStatusCode)
            {
                return new CloudResponse<CloudFileContent> { Error = GetError(download) };
            }

            // The whole body is read into memory before it is wrapped with the logs from the first
            // response.
            var bytes = await download.Content.ReadAsByteArrayAsync();
            return new CloudResponse<CloudFileContent> { Content = new CloudFileContent(bytes, response.Content.Logs) };
        }

        public async Task<ICloudResponse<CloudFileVersionModel>> SaveCloudFileAsync(byte[] byteArray, string fileName, IList<int> markingDocumentIds,
            long compressedSize)
        {
            // The request is awaited inside the using block, so the multipart content is disposed
            // only after the upload finishes.
            using (var content = CreateFileContent(byteArray, fileName, markingDocumentIds, compressedSize))
            {
                return await ReadResponseAsync<CloudFileVersionModel>(
                    await _httpClientService.PostFileWithTokenAsync(CreateUri("/Cloud/file"), content, UserAgentStaticFactory.UserAgent));
            }
        }

        /// <summary>
        /// Same body as a save, sent with PUT and the file id in the query so that it replaces that
        /// file.
        /// </summary>
        public async Task<ICloudResponse<CloudFileVersionModel>> OverwriteCloudFileAsync(byte[] byteArray, string fileName, string id,
            IList<int> markingDocumentIds, long compressedSize)
        {
            using (var content = CreateFileContent(byteArray, fileName, markingDocumentIds, compressedSize))
            {
                return await ReadResponseAsync<CloudFileVersionModel>(
                    await _httpClientService.PutFileModelWithTokenAsync(CreateUri("/Cloud/file", "id", id), content, UserAgentStaticFactory.UserAgent));
            }
        }

        public async Task<ICloudResponse<CloudFileInfo>> GetFileInfoAsync(string id)
        {
            return await ReadResponseAsync<CloudFileInfo>(
                await _httpClientService.GetWithTokenAsync(CreateUri("/Cloud/file-info", "id", id), UserAgentStaticFactory.UserAgent));
        }

        public async Task<ICloudResponse<IList<UserAccess>>> GetFileAccessAsync(string id)
        {
            return await ReadResponseAsync<IList<UserAccess>>(
                await _httpClientService.GetWithTokenAsync(CreateUri("/Cloud/file-access", "id", id), UserAgentStaticFactory.UserAgent));
        }

        public async Task<ICloudResponse<bool>> ShareCloudFileAsync(string fileId, string userId, FileAccessRights accessRights)
        {
            // The rights go as the enum's integer text in invariant culture, not as its name.
            var form = new Dictionary<string, string>
            {
                { "fileId", fileId },
                { "userId", userId },
                { "rights", ((int) accessRights).ToString(CultureInfo.InvariantCulture) }
            };
            return await ReadResponseAsync<bool>(
                await _httpClientService.PutWithTokenAsync(CreateUri("/Cloud/share"), form, UserAgentStaticFactory.UserAgent));
        }

        public async Task<ICloudResponse<bool>> UnshareCloudFileAsync(string fileId, string userId)
        {
            // Two name, value pairs give a query of the form "fileId=…&userId=…".
            return await ReadResponseAsync<bool>(
                await _httpClientService.DeleteWithTokenAsync(CreateUri("/Cloud/share", "fileId", fileId, "userId", userId), UserAgentStaticFactory.UserAgent));
        }

        public async Task<ICloudResponse<bool>> DeleteCloudFileAsync(string id)
        {
            return await ReadResponseAsync<bool>(
                await _httpClientService.DeleteWithTokenAsync(CreateUri("/Cloud/file", "id", id), UserAgentStaticFactory.UserAgent));
        }

        /// <summary>
        /// The raw project goes in the "formFile" part; the compressed size, the saved documents
        /// (one "markingDocumentIds" field each) and the machine name go with it for the file's
        /// storage size and logs.
        /// </summary>
        private static MultipartFormDataContent CreateFileContent(byte[] byteArray, string fileName, IList<int> markingDocumentIds, long compressedSize)
        {
            // A null fileName becomes an empty "fileName" field.
            var content = new MultipartFormDataContent
            {
                { new ByteArrayContent(byteArray), "formFile", fileName },
                { new StringContent(fileName ?? string.Empty), "fileName" },
                { new StringContent(compressedSize.ToString(CultureInfo.InvariantCulture)), "compressedSize" },
                { new StringContent(Environment.MachineName), "machineName" }
            };
            // markingDocumentIds must not be null. An empty list adds no field, and ids 3 and 7
            // add two "markingDocumentIds" fields, "3" and "7".
            foreach (var markingDocumentId in markingDocumentIds)
            {
                content.Add(new StringContent(markingDocumentId.ToString(CultureInfo.InvariantCulture)), "markingDocumentIds");
            }
            return content;
        }

        /// <summary>
        /// Like the account service, the cloud address is always used over HTTPS. Query values come
        /// in name, value pairs.
        /// </summary>
        private Uri CreateUri(string path, params string[] query)
        {
            // Since path starts with a slash, it replaces any path in the cloud address, so only
            // its scheme, host and port are kept.
            var builder = new UriBuilder(new Uri(new Uri(_domainConfigurationService.GetCloudAddress().ToHttps()), path));
            var parts = new List<string>();
            // Names are not escaped but values are: ("id", "a b") gives "id=a%20b" and a null
            // value gives "id=". A trailing name with no value is dropped.
            for (var i = 0; i + 1 < query.Length; i += 2)
            {
                parts.Add(query[i] + "=" + Uri.EscapeDataString(query[i + 1] ?? string.Empty));
            }
            // With no pairs the query is empty, so the URI has no query part.
            builder.Query = string.Join("&", parts);
            return builder.Uri;
        }

        private async Task<ICloudResponse<T>> ReadResponseAsync<T>(HttpResponseMessage response)
        {
            if (response == null || !response.IsSuccessStatusCode)
            {
                return new CloudResponse<T> { Error = GetError(response) };
            }
            // The envelope is returned as sent, so an error the server reports with a success
            // status reaches the caller unchanged.
            return _serializer.Deserialize<CloudResponse<T>>(await response.Content.ReadAsStringAsync());
        }

        internal static string GetError(HttpResponseMessage response)
        {
            // A null response means no reply arrived; otherwise a 500 gives "500 Internal Server
            // Error".
            return response == null
                ? Resources.CloudErrorInternetConnection
                : string.Format(CultureInfo.InvariantCulture, "{0} {1}", (int) response.StatusCode, response.ReasonPhrase);
        }
    }
}
