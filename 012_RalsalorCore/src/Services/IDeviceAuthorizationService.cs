/*
 * Asks asynchronously, with cancellation, whether a device given by family, model and id is
 * authorized.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Ralsalor.Core.Services
{
    public interface IDeviceAuthorizationService
    {
        Task<bool> IsAuthorizedAsync(string family, string model, string deviceId, CancellationToken cancellationToken);
    }
}
