using Norbeza.Infrastructure.Authorization.Services;

namespace Ralsalor.Authorization.Services
{
    /// <summary>
    /// Issuer and main application address of the domain configuration loaded for the selected
    /// country; both are null until a configuration is loaded.
    /// </summary>
    public class AuthorizationConfigurationProvider : IAuthorizationConfigurationProvider
    {
        private readonly IDomainConfigurationService _domainConfigurationService;

        public AuthorizationConfigurationProvider(IDomainConfigurationService domainConfigurationService)
        {
            _domainConfigurationService = domainConfigurationService;
        }

        public string Issuer => _domainConfigurationService.GetIssuerAddress();

        public string MainApplicationUrl => _domainConfigurationService.GetMainApplicationAddress();
    }
}
