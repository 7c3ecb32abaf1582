/*
 * Fetches a country's DomainConfiguration from a server base address; the implementation shown
 * returns null on failure.
 */
using System;
using System.Threading.Tasks;
using Norbeza.Infrastructure.Authorization.Models;

namespace Norbeza.Infrastructure.Networking.Services
{
	public interface IDomainConfigurationInfoService
	{
		Task<DomainConfiguration> GetForCountryAsync(string countryName, Uri ralsalorServerBaseUri, string userAgent);
	}
}
