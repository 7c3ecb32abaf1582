/*
 * Tests the domain configuration lookup through a plain HTTP client service that sends no bearer
 * token, against a LoopbackServer. The service requests Api/GetDomainsConfiguration with the
 * country name as a query parameter. It maps the JSON fields onto the configuration's properties,
 * where authorityUrl becomes Issuer and appUrl becomes MainApplicationUrl. A 200 reply that is not
 * JSON yields null rather than an exception.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Networking.Wrappers;
using Norbeza.Infrastructure.Serializers;
using Xunit;

namespace Ralsalor.Tests.P018
{
    public class DomainConfigurationInfoServiceTests
    {
        /// <summary>
        /// The unauthenticated HttpClientService is used here, so no token store or sign-in double
        /// is needed.
        /// </summary>
        private static DomainConfigurationInfoService Create() =>
            new DomainConfigurationInfoService(
                new HttpClientService(() => new HttpClientWrapper(), NullLogger<IHttpClientService>.Instance),
                new Serializer(new SerializationMappings()),
                NullLogger<DomainConfigurationInfoService>.Instance);

        [Fact]
        public async Task GetsTheCountrysDomainConfigurationFromTheServerAddress()
        {
            // Each field has its own distinct value, so each property can only match the field it
            // was read from.
            const string json = "{\"authorityUrl\":\"auth.test\",\"appUrl\":\"app.test\",\"cloudApiUrl\":\"https://cloud.test\"," +
                                "\"accountAppUrl\":\"account.test\",\"wwwUrl\":\"www.test\"}";
            using (var server = new LoopbackServer((HttpStatusCode.OK, json)))
            {
                var configuration = await Create().GetForCountryAsync("Poland", server.BaseUri, "Tests/1.0");

                // The country name travels as the countryName query parameter on a path relative
                // to the server's base URI.
                Assert.Equal("/Api/GetDomainsConfiguration?countryName=Poland", server.Requests[0]);
                Assert.Equal("auth.test", configuration.Issuer);
                Assert.Equal("app.test", configuration.MainApplicationUrl);
                Assert.Equal("https://cloud.test", configuration.CloudApiUrl);
                Assert.Equal("account.test", configuration.AccountAppUrl);
                Assert.Equal("www.test", configuration.WwwUrl);
            }
        }

        [Fact]
        public async Task AReplyThatIsNotJsonGivesNull()
        {
            // The status is 200, so the null result comes from the body failing to parse, not from
            // the status code.
            using (var server = new LoopbackServer((HttpStatusCode.OK, "<html>maintenance</html>")))
            {
                Assert.Null(await Create().GetForCountryAsync("Poland", server.BaseUri, "Tests/1.0"));
            }
        }
    }
}
