/*
 * Fetches the domain configuration for one country from a server and turns the JSON body into a
 * DomainConfiguration, returning null when either step fails. The request goes through
 * IHttpClientService.GetAsync. That method can return null itself, and so can a non-success status
 * or a reader error from the serializer. Every failure is logged before null is returned.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Norbeza.Infrastructure.Authorization.Models;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Infrastructure.Networking.Services
{
	public class DomainConfigurationInfoService : IDomainConfigurationInfoService
	{
		private readonly IHttpClientService _httpClientService;
		private readonly ISerializer _serializer;
		private readonly ILogger<DomainConfigurationInfoService> _logger;

		public DomainConfigurationInfoService(
			IHttpClientService httpClientService,
			ISerializer serializer,
			ILogger<DomainConfigurationInfoService> logger)
		{
			_httpClientService = httpClientService;
			_serializer = serializer;
			_logger = logger;
		}

		public async Task<DomainConfiguration> GetForCountryAsync(string countryName, Uri ralsalorServerBaseUri,
			string userAgent)
		{
			// The invariant culture keeps the formatting independent of the thread culture. The
			// country name is inserted as given, without escaping.
			var queryString = string.Format(CultureInfo.InvariantCulture, "?countryName={0}", countryName);
			// Relative resolution keeps the base path only up to its last slash. A base ending in
			// app/ yields app/Api/GetDomainsConfiguration?countryName=..., while a base ending in
			// app drops that segment.
			var requestUri = new Uri(ralsalorServerBaseUri, "Api/GetDomainsConfiguration" + queryString);
			var response = await _httpClientService.GetAsync(requestUri, userAgent);
			// A null response means the HTTP layer caught an HttpRequestException. In that case
			// StatusCode below is logged as null.
			if (response == null || !response.IsSuccessStatusCode)
			{
				_logger.LogError("Unable to get {Url}. Status Code '{statusCode}'.", requestUri.ToString(),
					response?.StatusCode);
				return null;
			}
			
			var json = await response.Content.ReadAsStringAsync();

			try
			{
				return _serializer.Deserialize<DomainConfiguration>(json);
			}
			catch (JsonReaderException)
			{
				_logger.LogError("Unable to deserialize DomainConfiguration: '{json}'.", json);
				return null;
			}
		}
	}
}
