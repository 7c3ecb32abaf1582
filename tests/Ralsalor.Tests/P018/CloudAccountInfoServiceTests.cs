/*
 * Tests the cloud storage lookup against a local HTTP server. Each service is built with a
 * bearer-authorization HTTP client whose single test double serves as both the sign-in service and
 * the token store, and it always hands out "token". Each test starts a LoopbackServer with one
 * canned reply, calls GetUsedStoragePercentageAsync and checks the parsed result. The first test
 * also checks the requested path and the Authorization header. The second checks that a 403 comes
 * back as a failed result flagged as forbidden.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Results;
using Microsoft.Extensions.Logging.Abstractions;
using Norbeza.Cloud.Utilities.Services;
using Norbeza.Infrastructure.Authorization.Services;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Networking.Wrappers;
using Norbeza.Infrastructure.Serializers;
using Xunit;

namespace Ralsalor.Tests.P018
{
    public class CloudAccountInfoServiceTests
    {
        /// <summary>Test double: a signed-in user whose token is never refreshed.</summary>
        private class SignedIn : INativeAuthenticationService, IStoreTokenService
        {
            /// <summary>
            /// Each member here except GetTokenAsync throws NotSupportedException, so a test would
            /// fail if the client tried to log in, refresh or store tokens.
            /// </summary>
            public Task<LoginResult> LoginAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<RefreshTokenResult> RefreshToken(string token) => throw new NotSupportedException();
            /// <summary>
            /// The fixed token that the first test expects back in the header as "Bearer token".
            /// </summary>
            public Task<string> GetTokenAsync() => Task.FromResult("token");
            public string GetRefreshToken() => throw new NotSupportedException();
            public Task StoreTokenData(RefreshTokenResult result) => throw new NotSupportedException();
        }

        private static CloudAccountInfoService Create()
        {
            // One instance fills two constructor parameters, the authentication service and the
            // token store.
            var signedIn = new SignedIn();
            return new CloudAccountInfoService(new Serializer(new SerializationMappings()),
                new HttpClientWithBearerAuthorization(() => new HttpClientWrapper(),
                    NullLogger<IHttpClientWithBearerAuthorization>.Instance, signedIn, signedIn),
                NullLogger<CloudAccountInfoService>.Instance);
        }

        [Fact]
        public async Task ReadsTheStorageSize()
        {
            // The server answers its single request with 200 and a JSON body, whose two sizes the
            // test reads back from result.Data.
            using (var server = new LoopbackServer((HttpStatusCode.OK, "{\"StorageSize\":1000,\"UsedStorageSize\":250}")))
            {
                var result = await Create().GetUsedStoragePercentageAsync(server.BaseUri, "Tests/1.0");

                Assert.True(result.IsSuccess);
                Assert.Equal(1000, result.Data.StorageSize);
                Assert.Equal(250, result.Data.UsedStorageSize);
                // Requests[0] is the path and query of the one request the server saw, so the
                // service asked for Cloud/storage-size under the base URI.
                Assert.Equal("/Cloud/storage-size", server.Requests[0]);
                Assert.Equal("Bearer token", server.Authorizations[0]);
            }
        }

        [Fact]
        public async Task A403IsReportedAsForbidden()
        {
            // A 403 with a plain-text body; the test expects a failed result whose Data is still
            // present with IsForbidden set.
            using (var server = new LoopbackServer((HttpStatusCode.Forbidden, "no cloud plan")))
            {
                var result = await Create().GetUsedStoragePercentageAsync(server.BaseUri, "Tests/1.0");

                Assert.False(result.IsSuccess);
                Assert.True(result.Data.IsForbidden);
            }
        }
    }
}
