using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Results;
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Authorization.Extensions;
using Norbeza.Infrastructure.Authorization.Services;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Authorization.Services
{
    /// <summary>
    /// Signs the user in to the Norbeza account through the system browser (OIDC), keeps the access
    /// token in memory and the refresh token and user details in the user settings. Every login or
    /// logout publishes AuthenticationEvent with the resulting state.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private readonly INativeAuthenticationService _nativeAuthenticationService;
        private readonly IDomainConfigurationService _domainConfigurationService;
        private readonly IAuthenticationServiceStorage _storage;
        private readonly IDefaultSettingsWrapper _defaultSettings;
        private readonly IApplicationSettingsWrapper _applicationSettings;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILogger<AuthenticationService> _logger;

        public AuthenticationService(INativeAuthenticationService nativeAuthenticationService,
            IDomainConfigurationService domainConfigurationService, IAuthenticationServiceStorage storage,
            IDefaultSettingsWrapper defaultSettings, IApplicationSettingsWrapper applicationSettings,
            IEventAggregator eventAggregator, ILogger<AuthenticationService> logger)
        {
            _nativeAuthenticationService = nativeAuthenticationService;
            _domainConfigurationService = domainConfigurationService;
            _storage = storage;
            _defaultSettings = defaultSettings;
            _applicationSettings = applicationSettings;
            _eventAggregator = eventAggregator;
            _logger = logger;
        }

        public bool IsLogged
        {
            get => _storage.IsLogged;
            set => _storage.IsLogged = value;
        }

        public bool IsEnabled => _applicationSettings.AuthenticationSupported;

        public string GetCloudAddress() => _domainConfigurationService.GetCloudAddress();
        public string GetIssuerAddress() => _domainConfigurationService.GetIssuerAddress();
        public string GetNorbezaWebsiteAddress() => _domainConfigurationService.GetNorbezaWebsiteAddress();
        public string GetMainApplicationAddress() => _domainConfigurationService.GetMainApplicationAddress();

        public Task GetDomainConfigurationAsync(string country) =>
            _domainConfigurationService.GetDomainConfigurationAsync(country);

        /// <summary>
        /// Signs in again with the stored refresh token, against the issuer of the stored country.
        /// Without a stored refresh token nothing is requested and no event is published.
        /// </summary>
        public async Task<bool> Login(CancellationToken token)
        {
            var refreshToken = GetRefreshToken();
            if (string.IsNullOrEmpty(refreshToken))
            {
                return false;
            }

            if (_domainConfigurationService.DomainConfiguration == null && !string.IsNullOrEmpty(_defaultSettings.UserCountry))
            {
                await _domainConfigurationService.GetDomainConfigurationAsync(_defaultSettings.UserCountry);
            }

            token.ThrowIfCancellationRequested();
            var result = await _nativeAuthenticationService.RefreshToken(refreshToken);
            await StoreTokenData(result);
            _eventAggregator.GetEvent<AuthenticationEvent>().Publish(IsLogged);
            return IsLogged;
        }

        public async Task<bool> LoginInteractive(CancellationToken token)
        {
            var result = await _nativeAuthenticationService.LoginAsync(token);
            if (result.IsError)
            {
                _logger.LogWarning("Login failed: {Error}", result.Error);
                _storage.Token = null;
                IsLogged = false;
                _eventAggregator.GetEvent<AuthenticationEvent>().Publish(false);
                return false;
            }

            _storage.Token = result.AccessToken;
            _defaultSettings.RefreshToken = result.RefreshToken;
            _defaultSettings.UserFullName = result.GetClaimByType("name");
            _defaultSettings.UserEmail = result.GetClaimByType("email");
            _defaultSettings.UserId = result.GetClaimByType("sub");
            _defaultSettings.Save();
            IsLogged = true;
            _eventAggregator.GetEvent<AuthenticationEvent>().Publish(true);
            return true;
        }

        /// <summary>
        /// Forgets the tokens and user details on this machine; the session at the issuer is left
        /// as it is.
        /// </summary>
        public void Logout()
        {
            _storage.Token = null;
            IsLogged = false;
            _defaultSettings.RefreshToken = string.Empty;
            _defaultSettings.UserFullName = string.Empty;
            _defaultSettings.UserEmail = string.Empty;
            _defaultSettings.UserId = string.Empty;
            _defaultSettings.UserCompanyAssigned = false;
            _defaultSettings.Save();
            _eventAggregator.GetEvent<AuthenticationEvent>().Publish(false);
        }

        public Task<string> GetTokenAsync() => Task.FromResult(_storage.Token);

        public string GetRefreshToken() => _defaultSettings.RefreshToken;

        /// <summary>
        /// A failed refresh signs the user out in memory but keeps the stored refresh token, so a
        /// later start can try again; a new refresh token replaces the stored one.
        /// </summary>
        public Task StoreTokenData(RefreshTokenResult result)
        {
            if (result == null || result.IsError)
            {
                _logger.LogWarning("Token refresh failed: {Error}", result?.Error);
                _storage.Token = null;
                IsLogged = false;
                return Task.CompletedTask;
            }

            _storage.Token = result.AccessToken;
            if (!string.IsNullOrEmpty(result.RefreshToken))
            {
                _defaultSettings.RefreshToken = result.RefreshToken;
                _defaultSettings.Save();
            }

            IsLogged = true;
            return Task.CompletedTask;
        }
    }
}
