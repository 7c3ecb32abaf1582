/*
 * Queries a cloud server's endpoints through a bearer-authorized HTTP client and turns the JSON
 * replies into OperationResult values. Each public method builds its URL from the server address
 * and a path, sends a GET with the caller's user agent, and on a null or non-success response logs
 * it through LogErrorData and returns a failed result with an empty fallback payload. The
 * shared-projects path makes two requests, the files list and then the company users, and joins
 * user emails onto the files the caller does not own. The owned-projects path reads the same files
 * list but keeps only owned entries.
 */
using Norbeza.Cloud.Utilities.Models;
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Serializers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Norbeza.Cloud.Utilities.Services
{
	public class CloudAccountInfoService : ICloudAccountInfoService
	{
		private readonly ISerializer _serializer;
		private readonly IHttpClientWithBearerAuthorization _httpClientService;
		private readonly ILogger<CloudAccountInfoService> _logger;

		public CloudAccountInfoService(ISerializer serializer, IHttpClientWithBearerAuthorization httpClientService, ILogger<CloudAccountInfoService> logger)
		{
			_serializer = serializer;
			_httpClientService = httpClientService;
			_logger = logger;
		}

		public async Task<OperationResult<CloudStorageInfo>> GetUsedStoragePercentageAsync(Uri cloudServerAddress, string userAgent)
		{
			var requestUrl = new Uri(cloudServerAddress, "/Cloud/storage-size");
			HttpResponseMessage response = await _httpClientService.GetWithTokenAsync(requestUrl, userAgent);

			if (response == null || !response.IsSuccessStatusCode)
			{
				await LogErrorData(response, requestUrl);
				// IsForbidden is true only when a response exists with status 403; a null response
				// compares as not equal, giving false.
				return new OperationResult<CloudStorageInfo>(new CloudStorageInfo { IsForbidden = response?.StatusCode == HttpStatusCode.Forbidden }, false);
			}

			string stringResult = await response.Content.ReadAsStringAsync();
			// Success is reported from the HTTP status alone, and the deserialized body is
			// returned as it comes.
			return new OperationResult<CloudStorageInfo>(_serializer.Deserialize<CloudStorageInfo>(stringResult), true);
		}

		/// <summary>
		/// On a failed response the body is read so that the warning carries the server's message;
		/// a null response logs only the URL.
		/// </summary>
		private async Task LogErrorData(HttpResponseMessage response, Uri requestUri)
		{
			if (response == null)
			{
				_logger.LogWarning("Unable to get {url}. Response is null.", requestUri.ToString());
			}
			else
			{
				string stringResult = await response.Content.ReadAsStringAsync();
				_logger.LogWarning("{url} return {statusCode}. Response content: {stringResult}", requestUri.ToString(), response.StatusCode, stringResult);
			}
		}

		public async Task<OperationResult<IList<SharedFileMetadata>>> GetSharedProjectsAsync(Uri cloudServerAddress, string userAgent)
		{
			var requestFilesUrl = new Uri(cloudServerAddress, "/Cloud/files-list");
			HttpResponseMessage responseFiles = await _httpClientService.GetWithTokenAsync(requestFilesUrl, userAgent);

			if (responseFiles == null || !responseFiles.IsSuccessStatusCode)
			{
				await LogErrorData(responseFiles, requestFilesUrl);
				return new OperationResult<IList<SharedFileMetadata>>(new List<SharedFileMetadata>(), false);
			}

			// Users are fetched only after the files request succeeds, and the files body is read
			// later, only if the users request also succeeds.
			OperationResult<IList<NorbezaAccount>> usersResult = await GetCompanyUsersAsync(cloudServerAddress, userAgent);

			// An empty user list counts as failure too, so no shared files are returned even
			// though the files request succeeded; this case logs nothing.
			if (!usersResult.IsSuccess || usersResult.Data.Count == 0)
			{
				return new OperationResult<IList<SharedFileMetadata>>(new List<SharedFileMetadata>(), false);
			}

			string stringFilesResult = await responseFiles.Content.ReadAsStringAsync();
			// Keeps entries not owned by the caller and copies the base fields. OwnerEmail comes
			// from the first user whose Id equals the file's Owner, or stays null if none match;
			// for example, Owner "u2" with users u1 and u2 takes u2's email.
			return new OperationResult<IList<SharedFileMetadata>>(_serializer.Deserialize<IList<FileMetadata>>(stringFilesResult)
				.Where(x => !x.IsOwned)
				.Select(x => new SharedFileMetadata
				{
					Access = x.Access,
					FileName = x.FileName,
					Id = x.Id,
					Owner = x.Owner,
					Modified = x.Modified,
					VersionId = x.VersionId,
					OwnerEmail = usersResult.Data.FirstOrDefault(z => z.Id == x.Owner)?.Email
				}).ToList(), true);
		}

		public async Task<OperationResult<IList<NorbezaAccount>>> GetCompanyUsersAsync(Uri cloudServerAddress, string userAgent)
		{
			// The shared-projects path uses this list only to look up owner emails by Id.
			var requestUsersUrl = new Uri(cloudServerAddress, "/Cloud/company-users");
			HttpResponseMessage responseUsers = await _httpClientService.GetWithTokenAsync(requestUsersUrl, userAgent);

			if (responseUsers == null || !responseUsers.IsSuccessStatusCode)
			{
				await LogErrorData(responseUsers, requestUsersUrl);
				return new OperationResult<IList<NorbezaAccount>>(new List<NorbezaAccount>(), false);
			}

			string stringResult = await responseUsers.Content.ReadAsStringAsync();
			return new OperationResult<IList<NorbezaAccount>>(_serializer.Deserialize<IList<NorbezaAccount>>(stringResult), true);
		}

		public async Task<OperationResult<IList<FileMetadata>>> GetOwnedProjectsAsync(Uri cloudServerAddress, string userAgent)
		{
			// This is the same endpoint as the shared-projects path; the two paths differ only in
			// which IsOwned value they keep.
			var requestUrl = new Uri(cloudServerAddress, "/Cloud/files-list");
			HttpResponseMessage responseFiles = await _httpClientService.GetWithTokenAsync(requestUrl, userAgent);

			if (responseFiles == null || !responseFiles.IsSuccessStatusCode)
			{
				await LogErrorData(responseFiles, requestUrl);
				return new OperationResult<IList<FileMetadata>>(new List<FileMetadata>(), false);
			}

			string stringResult = await responseFiles.Content.ReadAsStringAsync();
			// Only entries with IsOwned set are kept; the others are the files the shared-projects
			// path returns.
			return new OperationResult<IList<FileMetadata>>(_serializer.Deserialize<IList<FileMetadata>>(stringResult).Where(x => x.IsOwned).ToList(), true);
		}
	}
}
