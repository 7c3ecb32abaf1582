/*
 * Takes, refreshes and removes the edit lock of a cloud file at /Cloud/lock. CreateLock returns
 * the lock id taken from the server's envelope. Ping and DeleteLock reduce the reply to a plain
 * ServerResponse through ReadResponseAsync, which uses CloudHttpClientService.GetError for
 * transport failures.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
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
    /// Edit locks on {cloudApiUrl}/Cloud/lock over bearer HTTP: POST takes a lock on a file
    /// version, PUT keeps the caller's lock on the file alive, DELETE removes a lock by its id.
    /// </summary>
    public class CloudPingService : ICloudPingService
    {
        private readonly IHttpClientWithBearerAuthorization _httpClientService;
        private readonly IDomainConfigurationService _domainConfigurationService;
        private readonly ISerializer _serializer;

        public CloudPingService(IHttpClientWithBearerAuthorization httpClientService, IDomainConfigurationService domainConfigurationService,
            ISerializer serializer)
        {
            _httpClientService = httpClientService;
            _domainConfigurationService = domainConfigurationService;
            _serializer = serializer;
        }

        /// <summary>
        /// A lock held by someone else comes back as success with no content, so Data is then null.
        /// </summary>
        public async Task<ServerResponse<string>> CreateLock(string fileId, string versionId)
        {
            var response = await _httpClientService.PostWithTokenAsync(CreateUri(), CreateForm(fileId, versionId), UserAgentStaticFactory.UserAgent);
            if (response == null)
            {
                // Unlike GetError, a missing reply and a failed status get separate localized
                // messages here, and the status code is not shown.
                return ServerResponse<string>.FromError(Resources.CloudErrorInternetConnection);
            }
            if (!response.IsSuccessStatusCode)
            {
                return ServerResponse<string>.FromError(Resources.CloudErrorLockCreation);
            }

            // A successful status can still carry an error in the envelope, which is returned as
            // the error text.
            var result = _serializer.Deserialize<CloudResponse<FileLock>>(await response.Content.ReadAsStringAsync());
            if (result.IsError)
            {
                return ServerResponse<string>.FromError(result.Error);
            }
            // The id converts implicitly to ServerResponse<string>.
            return result.Content?.Id;
        }

        public async Task<ServerResponse> Ping(string fileId, string versionId)
        {
            // Ping sends the same form as CreateLock, but with PUT.
            return await ReadResponseAsync(
                await _httpClientService.PutWithTokenAsync(CreateUri(), CreateForm(fileId, versionId), UserAgentStaticFactory.UserAgent));
        }

        /// <summary>
        /// Takes the lock id that CreateLock returned.
        /// </summary>
        public async Task<ServerResponse> DeleteLock(string fileId)
        {
            // The query is the lock id alone, and a null id gives "id=".
            var uri = new UriBuilder(CreateUri()) { Query = "id=" + Uri.EscapeDataString(fileId ?? string.Empty) }.Uri;
            return await ReadResponseAsync(await _httpClientService.DeleteWithTokenAsync(uri, UserAgentStaticFactory.UserAgent));
        }

        private Uri CreateUri()
        {
            // The leading slash replaces any path in the cloud address.
            return new Uri(new Uri(_domainConfigurationService.GetCloudAddress().ToHttps()), "/Cloud/lock");
        }

        private static IEnumerable<KeyValuePair<string, string>> CreateForm(string fileId, string versionId)
        {
            return new Dictionary<string, string>
            {
                { "fileId", fileId },
                { "versionId", versionId }
            };
        }

        private async Task<ServerResponse> ReadResponseAsync(HttpResponseMessage response)
        {
            if (response == null || !response.IsSuccessStatusCode)
            {
                return new ServerResponse(CloudHttpClientService.GetError(response));
            }

            var result = _serializer.Deserialize<CloudResponse<bool>>(await response.Content.ReadAsStringAsync());
            // The bool content is ignored: any envelope without an error counts as success.
            return result.IsError ? new ServerResponse(result.Error) : new ServerResponse();
        }
    }
}
