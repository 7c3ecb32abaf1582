/*
 * Declares the OIDC calls a native client uses: a cancellable interactive login and a
 * refresh-token exchange.
 */
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Results;
using System.Threading;
using System.Threading.Tasks;

namespace Norbeza.Infrastructure.Authorization.Services
{
    public interface INativeAuthenticationService
    {
        Task<LoginResult> LoginAsync(CancellationToken cancellationToken);

        Task<RefreshTokenResult> RefreshToken(string token);
    }
}
