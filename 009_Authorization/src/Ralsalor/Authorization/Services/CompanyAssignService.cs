/*
 * Posts an empty form with the bearer token to Company/Assign under the account address (after
 * ToHttps), and records success in the user settings so that later sign-ins skip the call. Both
 * event subscriptions are made in the constructor and go through one wrapper that logs exceptions,
 * while Assign itself reports a refused or failed request by returning false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Networking.Services;
using Ralsalor.Business.Factories;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Wrappers;
using Prism.Events;

namespace Ralsalor.Authorization.Services
{
    /// <summary>
    /// Links the signed-in account to its company at the account server of the loaded domain
    /// configuration: after a successful sign-in while the settings say it is not linked yet, and
    /// whenever AssignCompanyEvent is published.
    /// </summary>
    public class CompanyAssignService : ICompanyAssignService
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IDomainConfigurationService _domainConfigurationService;
        private readonly IDefaultSettingsWrapper _defaultSettings;
        private readonly IHttpClientWithBearerAuthorization _httpClient;
        private readonly ILogger<CompanyAssignService> _logger;

        public CompanyAssignService(IEventAggregator eventAggregator, IAuthenticationService authenticationService,
            IDomainConfigurationService domainConfigurationService, IDefaultSettingsWrapper defaultSettings,
            IHttpClientWithBearerAuthorization httpClient, ILogger<CompanyAssignService> logger)
        {
            _authenticationService = authenticationService;
            _domainConfigurationService = domainConfigurationService;
            _defaultSettings = defaultSettings;
            _httpClient = httpClient;
            _logger = logger;

            // Prism events are not replayed to late subscribers, so a sign-in published before
            // this service is created does not trigger an assignment.
            eventAggregator.GetEvent<AuthenticationEvent>().Subscribe(OnAuthentication);
            eventAggregator.GetEvent<AssignCompanyEvent>().Subscribe(OnAssignCompany);
        }

        public async Task<bool> Assign()
        {
            // With no domain configuration loaded, the null-conditional leaves accountAddress null
            // and the call returns false instead of throwing.
            var accountAddress = _domainConfigurationService.DomainConfiguration?.AccountAppUrl;
            if (!_authenticationService.IsLogged || string.IsNullOrEmpty(accountAddress))
            {
                return false;
            }

            // Uri(base, relative) resolves against the base path, so a base ending in a segment
            // without a trailing slash loses that segment.
            var requestUri = new Uri(new Uri(accountAddress.ToHttps()), "Company/Assign");
            var response = await _httpClient.PostWithTokenAsync(requestUri, new KeyValuePair<string, string>[0],
                UserAgentStaticFactory.UserAgent);
            // A null response is handled like a failure status; the logged StatusCode is then
            // null.
            if (response == null || !response.IsSuccessStatusCode)
            {
                _logger.LogWarning("Company assignment failed ({StatusCode})", response?.StatusCode);
                return false;
            }

            // Only a success sets the flag, so after a failure the next true AuthenticationEvent
            // tries again.
            _defaultSettings.UserCompanyAssigned = true;
            _defaultSettings.Save();
            return true;
        }

        private async void OnAuthentication(bool isLogged)
        {
            // A logout publishes false and does nothing here.
            if (isLogged && !_defaultSettings.UserCompanyAssigned)
            {
                await AssignSafelyAsync();
            }
        }

        private async void OnAssignCompany()
        {
            await AssignSafelyAsync();
        }

        /// <summary>
        /// The event handlers are async void, so failures are logged here instead of being thrown.
        /// </summary>
        private async Task AssignSafelyAsync()
        {
            try
            {
                await Assign();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Company assignment failed");
            }
        }
    }
}
