/*
 * Declares one parameterless asynchronous token refresh that reports its outcome as a boolean.
 */
using System.Threading.Tasks;

namespace Ralsalor.Authorization.Services
{
    public interface IRefreshTokenService
    {
        Task<bool> RefreshToken();
    }
}
