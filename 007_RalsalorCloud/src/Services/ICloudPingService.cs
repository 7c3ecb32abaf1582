/*
 * Declares creating a lock for a file version, which returns a string, pinging that lock, and
 * deleting it.
 */
using System.Threading.Tasks;
using Ralsalor.Cloud.Models;

namespace Ralsalor.Cloud.Services
{
    public interface ICloudPingService
    {
        Task<ServerResponse<string>> CreateLock(string fileId, string versionId);
        Task<ServerResponse> Ping(string fileId, string versionId);
        Task<ServerResponse> DeleteLock(string fileId);
    }
}
