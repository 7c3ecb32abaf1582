/*
 * Fetches a per-country domain configuration from a remote server and keeps the latest result as
 * the current configuration, which the address getters read. A fetch checks a weak-keyed cache by
 * country string first. On a miss, it asks the server address from application settings, then
 * caches any non-null result and makes it current. The getters return null until a fetch succeeds.
 */
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Authorization.Models;
using Norbeza.Infrastructure.Networking.Services;
using Ralsalor.Business.Factories;
using Ralsalor.Core.Wrappers;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Ralsalor.Authorization.Services
{
    public class DomainConfigurationService : IDomainConfigurationService
    {
        private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;

        private readonly ILogger<DomainConfigurationService> _logger;

        private readonly IDomainConfigurationInfoService _domainConfigurationInfoService;

        private DomainConfiguration _domainConfiguration;

        /// <summary>
        /// ConditionalWeakTable matches keys by reference, not string equality, so an equal but
        /// distinct country string misses the cache.
        /// </summary>
        private readonly ConditionalWeakTable<string, DomainConfiguration> _domainConfigurationCache;

        public DomainConfiguration DomainConfiguration
        {
            get { return _domainConfiguration; }
        }

        /// <summary>
        /// Each getter yields null while no configuration is current, including after a failed
        /// fetch.
        /// </summary>
        public string GetCloudAddress() => _domainConfiguration?.CloudApiUrl;
        public string GetIssuerAddress() => _domainConfiguration?.Issuer;
        public string GetNorbezaWebsiteAddress() => _domainConfiguration?.WwwUrl;
        public string GetMainApplicationAddress() => _domainConfiguration?.MainApplicationUrl;

        public DomainConfigurationService(ILogger<DomainConfigurationService> logger,
            IDomainConfigurationInfoService domainConfigurationInfoService,
            IApplicationSettingsWrapper applicationSettingsWrapper)
        {
            _logger = logger;
            _domainConfigurationInfoService = domainConfigurationInfoService;
            _applicationSettingsWrapper = applicationSettingsWrapper;
            _domainConfigurationCache = new ConditionalWeakTable<string, DomainConfiguration>();
        }

        public async Task GetDomainConfigurationAsync(string country)
        {
            if (_domainConfigurationCache.TryGetValue(country, out DomainConfiguration value))
            {
                _domainConfiguration = value;
                return;
            }

            // This is outside the try, so an invalid server address throws to the caller and
            // leaves the current configuration unchanged.
            Uri serverUri = new Uri(_applicationSettingsWrapper.RemoteServerAddress);
            try
            {
                DomainConfiguration domainConfiguration =
                    await _domainConfigurationInfoService.GetForCountryAsync(country, serverUri,
                        UserAgentStaticFactory.UserAgent);
                // A null result leaves the previous configuration current.
                if (domainConfiguration is null)
                    return;

                // Add throws if this exact key instance is already present; the catch below then
                // clears the current configuration.
                _domainConfigurationCache.Add(country, domainConfiguration);
                _domainConfiguration = domainConfiguration;
            }
            catch (Exception ex)
            {
                _domainConfiguration = null;
                _logger.LogError(ex, LogMessages.pn(25257));
            }
        }
    }
}
