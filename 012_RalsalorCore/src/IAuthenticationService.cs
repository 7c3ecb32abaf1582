/*
 * Authentication contract built on token storage. It covers login state, service addresses, an
 * async domain configuration fetch by country, plain and interactive cancellable logins that
 * report a boolean result, and logout.
 */
using System.Threading;
using System.Threading.Tasks;
using Norbeza.Infrastructure.Authorization.Services;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Core
{
    public interface IAuthenticationService : IStoreTokenService
    {
        bool IsLogged { get; set; }
        bool IsEnabled { get; }

        string GetCloudAddress();
        string GetIssuerAddress();
        string GetNorbezaWebsiteAddress();
        string GetMainApplicationAddress();
        
        Task GetDomainConfigurationAsync(string country);

        Task<bool> Login(CancellationToken token);
        Task<bool> LoginInteractive(CancellationToken token);
        
        void Logout();
    }
}
