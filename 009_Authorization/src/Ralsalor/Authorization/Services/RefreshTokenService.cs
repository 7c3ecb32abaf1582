using System.Threading;
using System.Threading.Tasks;
using Ralsalor.Core;

namespace Ralsalor.Authorization.Services
{
    /// <summary>
    /// Signs in at start with the refresh token stored by the last session.
    /// </summary>
    public class RefreshTokenService : IRefreshTokenService
    {
        private readonly IAuthenticationService _authenticationService;

        public RefreshTokenService(IAuthenticationService authenticationService)
        {
            _authenticationService = authenticationService;
        }

        public Task<bool> RefreshToken() => _authenticationService.Login(CancellationToken.None);
    }
}
