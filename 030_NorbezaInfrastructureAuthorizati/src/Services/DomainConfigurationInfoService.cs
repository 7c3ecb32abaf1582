/*
 * Fetches a country's domain configuration from a server with an HTTP GET and deserializes the
 * response body. It returns null on any of three failures: no response, a non-success status, or a
 * body the JSON reader rejects. Both dependencies come in through the constructor.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Norbeza.Infrastructure.Authorization.Models;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Serializers;

namespace Norbeza.Infrastructure.Authorization.Services
{
    public class DomainConfigurationInfoService : IDomainConfigurationInfoService
    {
        private readonly IHttpClientService _httpClientService;
        private readonly ISerializer _serializer;

        public DomainConfigurationInfoService(IHttpClientService httpClientService, ISerializer serializer)
        {
            _httpClientService = httpClientService;
            _serializer = serializer;
        }

        public async Task<DomainConfiguration> GetForCountryAsync(string countryName, Uri ralsalorServerBaseUri, string userAgent)
        {
            var queryParams = string.Format(CultureInfo.InvariantCulture, "?countryName={0}", countryName);
            var uri = new Uri(ralsalorServerBaseUri, "Api/GetDomainsConfiguration" + queryParams);
            
            var result = await _httpClientService.GetResponseResultAsync(uri, userAgent);
            if(result == null || !result.IsSuccessStatusCode) 
            {
                return null;
            }

            string content = await result.Content.ReadAsStringAsync();
            try
            {
                return _serializer.Deserialize<DomainConfiguration>(content);
            }
            catch(JsonReaderException)
            {
                return null;
            }
        }
    }
}
