/*
 * Contract for looking up a country's domain configuration from a given server base URI with a
 * user agent.
 */
using System;
using System.Threading.Tasks;
using Norbeza.Infrastructure.Authorization.Models;

namespace Norbeza.Infrastructure.Authorization.Services
{
    public interface IDomainConfigurationInfoService
    {
        Task<DomainConfiguration> GetForCountryAsync(string countryName, Uri ralsalorServerBaseUri, string userAgent);
    }
}
