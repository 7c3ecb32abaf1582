/*
 * Performs OIDC login and token refresh through an OidcClient that is built lazily from the
 * configured issuer and rebuilt only when the normalized issuer changes. Both public methods call
 * EnsureValidAuthority first, which sets _client and _authority, and then use _client. Failures,
 * including bad configuration, are caught and returned as result objects with Error set instead of
 * being thrown.
 */
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using IdentityModel.OidcClient.Results;
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Authorization.Extensions;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Norbeza.Infrastructure.Authorization.Wrappers;

namespace Norbeza.Infrastructure.Authorization.Services
{
    public class NativeAuthenticationService : INativeAuthenticationService
    {
        private const string MainApplicationUrlParameterName = "mainApplicationUrl";

        private readonly IBrowser _browser;
        private readonly IOidcClientOptionsWrapper _oidcClientSettingsWrapper;
        private readonly ILogger<NativeAuthenticationService> _logger;
        private readonly IAuthorizationConfigurationProvider _authorizationConfigurationProvider;
        /// <summary>
        /// The public constructor passes a factory that calls new OidcClient, and the internal
        /// constructor lets another factory be supplied.
        /// </summary>
        private readonly Func<OidcClientOptions, OidcClient> _createClient;

        /// <summary>
        /// The normalized authority the current _client was built for, which stays null until the
        /// first successful build.
        /// </summary>
        private string? _authority;
        private OidcClient? _client;

        public NativeAuthenticationService(
            ILogger<NativeAuthenticationService> logger,
            IBrowser browser,
            IOidcClientOptionsWrapper oidcClientSettingsWrapper,
            IAuthorizationConfigurationProvider authorizationConfigurationProvider)
            : this(
                logger,
                browser,
                oidcClientSettingsWrapper,
                authorizationConfigurationProvider,
                options => new OidcClient(options))
        {
        }

        internal NativeAuthenticationService(
            ILogger<NativeAuthenticationService> logger,
            IBrowser browser,
            IOidcClientOptionsWrapper oidcClientSettingsWrapper,
            IAuthorizationConfigurationProvider authorizationConfigurationProvider,
            Func<OidcClientOptions, OidcClient> createClient)
        {
            _logger = logger;
            _browser = browser;
            _oidcClientSettingsWrapper = oidcClientSettingsWrapper;
            _authorizationConfigurationProvider = authorizationConfigurationProvider;
            _createClient = createClient;
        }

        public async Task<LoginResult> LoginAsync(CancellationToken cancellationToken)
        {
            // Missing settings give an error result without touching the client or calling
            // Normalize.
            if (_authorizationConfigurationProvider.Issuer == null ||
                _authorizationConfigurationProvider.MainApplicationUrl == null)
            {
                return new LoginResult
                {
                    Error = "Authorization configuration is incomplete"
                };
            }

            try
            {
                // Builds or reuses the client, and an invalid issuer throws here and ends in the
                // catch below.
                EnsureValidAuthority(_authorizationConfigurationProvider.Issuer);

                // _client is non-null here because EnsureValidAuthority either matched _authority,
                // which is set only after _client, or assigned it.
                var result = await _client!.LoginAsync(new LoginRequest
                {
                    FrontChannelExtraParameters =
                    {
                        { MainApplicationUrlParameterName, $"https://{_authorizationConfigurationProvider.MainApplicationUrl}" }
                    }
                }, cancellationToken);

                _logger.LogDebug("Logged in with {Result}", result.IsError ? "error" : "success");

                return result;
            }
            catch (Exception exception)
            {
                _logger.LogDebug(exception, "Log in failed");

                return new LoginResult
                {
                    Error = exception.Message
                };
            }
        }

        public async Task<RefreshTokenResult> RefreshToken(string token)
        {
            try
            {
                // With no issuer from the provider, the authority from the last successful build
                // is reused, and if neither exists Normalize throws on null and the error is
                // returned.
                EnsureValidAuthority(_authorizationConfigurationProvider.Issuer ?? _authority);
                var tokenResult = await _client!.RefreshTokenAsync(token);

                _logger.LogDebug("Token refreshed with {Result}", tokenResult.IsError ? "error" : "success");

                return tokenResult;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Token refresh failed");

                return new RefreshTokenResult
                {
                    Error = exception.Message
                };
            }
        }

        private void EnsureValidAuthority(string? issuer)
        {
            // The null-forgiving operator only suppresses the nullable warning, so a null issuer
            // still reaches Normalize and throws ArgumentException.
            var authority = OidcAuthority.Normalize(issuer!);

            // When the authority matches the cached one, the existing client is kept, so repeated
            // calls reuse one client.
            if (authority.Equals(_authority, StringComparison.Ordinal))
            {
                return;
            }

            // FilterClaims false keeps all claims and LoadProfile true fetches the userinfo
            // profile, while client id, redirect URI and scope come from the wrapper.
            var options = new OidcClientOptions
            {
                Authority = authority,
                ClientId = _oidcClientSettingsWrapper.ClientId,
                RedirectUri = _oidcClientSettingsWrapper.RedirectUri,
                Scope = _oidcClientSettingsWrapper.Scope,
                FilterClaims = false,
                LoadProfile = true,
                Browser = _browser,
                RefreshTokenInnerHttpHandler = new HttpClientHandler()
            };

            // _client is assigned before _authority, so if the factory throws, _authority keeps
            // its old value and the next call tries again.
            _client = _createClient(options);
            _authority = authority;
        }
    }
}
