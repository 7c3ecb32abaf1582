/*
 * Holds service addresses read from JSON, mapping each JSON key to a nullable string property, so
 * authorityUrl fills Issuer and appUrl fills MainApplicationUrl.
 */
using Newtonsoft.Json;

namespace Norbeza.Infrastructure.Authorization.Models
{
    public class DomainConfiguration
    {
        [JsonProperty("authorityUrl")]
        public string? Issuer { get; set; }

        [JsonProperty("appUrl")]
        public string? MainApplicationUrl { get; set; }

        [JsonProperty("cloudApiUrl")]
        public string? CloudApiUrl { get; set; }

        [JsonProperty("accountAppUrl")]
        public string? AccountAppUrl { get; set; }

        [JsonProperty("wwwUrl")]
        public string? WwwUrl { get; set; }
    }
}
