/*
 * Declares reading stored tokens, the refresh token synchronously, and saving the tokens a refresh
 * result carries.
 */
using IdentityModel.OidcClient.Results;
using System.Threading.Tasks;

namespace Norbeza.Infrastructure.Authorization.Services
{
    public interface IStoreTokenService
    {
        Task<string> GetTokenAsync();

        string GetRefreshToken();

        Task StoreTokenData(RefreshTokenResult result);
    }
}
