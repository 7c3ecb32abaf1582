/*
 * Tests how the bearer client handles a 401. The first request goes out with the stored token. On
 * a 401 the client refreshes with the stored refresh token, stores the result and sends the
 * request again with the token the store then holds. The two fakes record what the client hands
 * them, and the server replies in order and records every Authorization header, so a test can see
 * the whole sequence. When the retry also gets a 401, that response is returned with only two
 * requests made.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Results;
using Microsoft.Extensions.Logging.Abstractions;
using Norbeza.Infrastructure.Authorization.Services;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Networking.Wrappers;
using Xunit;

namespace Ralsalor.Tests.P018
{
    public class HttpClientWithBearerAuthorizationTests
    {
        /// <summary>Test double: the sign-in server hands out a new access token for the refresh token.</summary>
        private class FakeAuthentication : INativeAuthenticationService
        {
            /// <summary>
            /// Set by RefreshToken, so the test can check which refresh token the client passed in.
            /// </summary>
            public string RefreshedWith;
            /// <summary>
            /// The one result RefreshToken returns; the test checks by reference that this same
            /// object reaches the store.
            /// </summary>
            public readonly RefreshTokenResult Issued = new RefreshTokenResult();
            public Task<LoginResult> LoginAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<RefreshTokenResult> RefreshToken(string token)
            {
                RefreshedWith = token;
                return Task.FromResult(Issued);
            }
        }

        /// <summary>Test double: keeps the token data in memory; stored data carries "new-token".</summary>
        private class FakeTokenStore : IStoreTokenService
        {
            /// <summary>
            /// Starts as old-token and becomes new-token only inside StoreTokenData, so the header
            /// of each request shows whether storing happened before it was sent.
            /// </summary>
            public string Token = "old-token";
            public RefreshTokenResult Stored;
            public Task<string> GetTokenAsync() => Task.FromResult(Token);
            /// <summary>
            /// The fixed value the client is expected to pass to RefreshToken.
            /// </summary>
            public string GetRefreshToken() => "refresh-token";
            public Task StoreTokenData(RefreshTokenResult result)
            {
                Stored = result;
                Token = "new-token";
                return Task.CompletedTask;
            }
        }

        private static HttpClientWithBearerAuthorization Create(FakeAuthentication authentication, FakeTokenStore store) =>
            new HttpClientWithBearerAuthorization(() => new HttpClientWrapper(),
                NullLogger<IHttpClientWithBearerAuthorization>.Instance, authentication, store);

        [Fact]
        public async Task A401IsRetriedOnceWithTheRefreshedToken()
        {
            var authentication = new FakeAuthentication();
            var store = new FakeTokenStore();
            // Replies are used in order: 401 with an empty body for the first request, then 200
            // with "done" for the retry.
            using (var server = new LoopbackServer((HttpStatusCode.Unauthorized, ""), (HttpStatusCode.OK, "done")))
            {
                // The relative Uri resolves to /data under the server's base URI.
                var response = await Create(authentication, store).GetWithTokenAsync(new Uri(server.BaseUri, "data"), "Tests/1.0");

                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal("done", await response.Content.ReadAsStringAsync());
                Assert.Equal("refresh-token", authentication.RefreshedWith);
                Assert.Same(authentication.Issued, store.Stored);
                // The order of the two headers shows the retry read the token again after the
                // store had changed it.
                Assert.Equal(new[] { "Bearer old-token", "Bearer new-token" }, server.Authorizations);
            }
        }

        [Fact]
        public async Task ASecond401IsReturnedWithoutAnotherRetry()
        {
            // Both replies are 401.
            using (var server = new LoopbackServer((HttpStatusCode.Unauthorized, ""), (HttpStatusCode.Unauthorized, "")))
            {
                var response = await Create(new FakeAuthentication(), new FakeTokenStore()).GetWithTokenAsync(new Uri(server.BaseUri, "data"), "Tests/1.0");

                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                // Two requests means one retry after the first 401 and none after the second.
                Assert.Equal(2, server.Requests.Count);
            }
        }
    }
}
