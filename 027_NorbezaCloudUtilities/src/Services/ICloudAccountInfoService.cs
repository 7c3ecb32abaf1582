/*
 * Contract for reading a cloud account's storage figures, owned and shared files, and company
 * users from a given server address. Each call takes the user agent to send and returns a success
 * flag along with its data.
 */
using Norbeza.Cloud.Utilities.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norbeza.Cloud.Utilities.Services
{
	public interface ICloudAccountInfoService
	{
		Task<OperationResult<CloudStorageInfo>> GetUsedStoragePercentageAsync(Uri cloudServerAddress, string userAgent);
		Task<OperationResult<IList<FileMetadata>>> GetOwnedProjectsAsync(Uri cloudServerAddress, string userAgent);
		Task<OperationResult<IList<SharedFileMetadata>>> GetSharedProjectsAsync(Uri cloudServerAddress, string userAgent);
		Task<OperationResult<IList<NorbezaAccount>>> GetCompanyUsersAsync(Uri cloudServerAddress, string userAgent);
	}
}
