/*
 * Points the domain configuration service at a loopback server through the shared AppSettings. It
 * checks the request path and that each getter returns one field of the server's JSON reply.
 */
using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Networking.Wrappers;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Authorization.Services;
using Ralsalor.Tests.P018;
using Xunit;

namespace Ralsalor.Tests.P009
{
    public class DomainConfigurationServiceTests
    {
        [Fact]
        public async Task LoadsTheCountrysServerAddressesFromTheRemoteServer()
        {
            const string json = "{\"authorityUrl\":\"auth.test\",\"appUrl\":\"app.test\",\"cloudApiUrl\":\"cloud.test\",\"wwwUrl\":\"www.test\"}";
            // The server is given a single status and body to answer with.
            using (var server = new LoopbackServer((HttpStatusCode.OK, json)))
            {
                var service = new DomainConfigurationService(NullLogger<DomainConfigurationService>.Instance,
                    new DomainConfigurationInfoService(
                        new HttpClientService(() => new HttpClientWrapper(), NullLogger<IHttpClientService>.Instance),
                        new Serializer(new SerializationMappings()), NullLogger<DomainConfigurationInfoService>.Instance),
                    new DeviceAuthorizationServiceTests.AppSettings(server.BaseUri.ToString()));

                // Must complete before the getters below, which read what this call loaded.
                await service.GetDomainConfigurationAsync("Poland");

                Assert.Equal("/Api/GetDomainsConfiguration?countryName=Poland", server.Requests[0]);
                // Field mapping traced from the JSON: authorityUrl to the issuer, appUrl to the
                // main application, cloudApiUrl to the cloud and wwwUrl to the website address.
                Assert.Equal("auth.test", service.GetIssuerAddress());
                Assert.Equal("app.test", service.GetMainApplicationAddress());
                Assert.Equal("cloud.test", service.GetCloudAddress());
                Assert.Equal("www.test", service.GetNorbezaWebsiteAddress());
            }
        }
    }
}
