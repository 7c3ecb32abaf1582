/*
 * Runs the device authorization service against a loopback HTTP authority that answers each token
 * request with a signed JWT carrying the posted claims and a settable decision. A denial and a
 * well-formed allow signed with another key must both come back false. Once refused, later service
 * instances for the same devices must answer from the disk cache without a new request. Every
 * service is built fresh from the same common folder and installation id, so only on-disk state
 * carries over between them. Dispose removes the test's folder and the cache files derived from
 * those ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.Tokens;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Networking.Wrappers;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Authorization.Services;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Xunit;

namespace Ralsalor.Tests.P009
{
    public class DeviceAuthorizationServiceTests : IDisposable
    {
        // ProtectedDiskCache keeps its files under CommonApplicationData, below the DeviceAuthority
        // root; CommonFolder picks a throwaway subfolder there. Under MONO_IOMAP the resolved folder
        // no longer starts with the unresolved root, so the default folder is used instead; a new
        // installation id keeps each run's entries apart there.
        private readonly string _commonFolder = "Tests-" + Guid.NewGuid().ToString("N");
        /// <summary>
        /// New for each test instance; it goes into the posted form through IdReader and into the
        /// cache file names that Dispose deletes.
        /// </summary>
        private readonly string _installationId = "installation-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Each call builds a new service and nothing is shared in memory between them, which is
        /// what lets the later calls prove the disk cache.
        /// </summary>
        private DeviceAuthorizationService Create(Uri authority) =>
            new DeviceAuthorizationService(
                new HttpClientService(() => new HttpClientWrapper(), NullLogger<IHttpClientService>.Instance),
                new AppSettings(authority.ToString()), new UserSettings(_commonFolder),
                new LocalStorageWrapper(new FileWrapper(), new DirectoryWrapper(), new PathWrapper()),
                new Serializer(new SerializationMappings()), new IdReader(_installationId));

        [Fact]
        public async Task DenyAndTokensNotSignedWithTheEmbeddedKeyAreRefusedAndTheRefusalIsCached()
        {
            using (var authority = new DeviceAuthority())
            {
                // Decision starts as DENY, so this first call for device-1 is refused by the
                // authority itself.
                Assert.False(await Create(authority.BaseUri).IsAuthorizedAsync("GL", "GL", "device-1", CancellationToken.None));

                // A well-formed ALLOW for the requested device, but signed with another key.
                authority.Decision = "ALLOW";
                Assert.False(await Create(authority.BaseUri).IsAuthorizedAsync("GL", "GL", "device-2", CancellationToken.None));
                // One request per device so far: each call reached the authority once.
                Assert.Equal(2, authority.Requests.Count);
                // Requests[1] is the form of the device-2 call as parsed by ServeAsync; its fields
                // show that the service posts the requested device and the reader's installation
                // id.
                Assert.Equal("device-2", authority.Requests[1]["device_id"]);
                Assert.Equal(_installationId, authority.Requests[1]["installation_id"]);

                // Both refusals come from the protected disk cache now, also for a new instance.
                Assert.False(await Create(authority.BaseUri).IsAuthorizedAsync("GL", "GL", "device-1", CancellationToken.None));
                Assert.False(await Create(authority.BaseUri).IsAuthorizedAsync("GL", "GL", "device-2", CancellationToken.None));
                // Still two, so neither cached refusal sent a request.
                Assert.Equal(2, authority.Requests.Count);
            }
        }

        public void Dispose()
        {
            // Cleanup is per test instance, since xUnit calls Dispose after each test.
            var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"Ralsalor\Windows\DeviceAuthority");
            // Each delete checks for existence first, so a run that wrote nothing there cleans up
            // without error.
            if (Directory.Exists(Path.Combine(root, _commonFolder)))
            {
                Directory.Delete(Path.Combine(root, _commonFolder), true);
            }

            // The cache names its files by the SHA-256 of the key (family, model, device, installation).
            using (var sha = SHA256.Create())
            {
                foreach (var device in new[] { "device-1", "device-2" })
                {
                    // The four parts are joined with a newline and hashed as UTF-8. BitConverter
                    // gives dash-separated uppercase hex such as 0A-1F, which becomes 0A1F before
                    // the suffix is added.
                    var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(string.Join("\n", "GL", "GL", device, _installationId)));
                    var file = Path.Combine(root, "Common", "UserVersion", "AuthorizationRefreshTokens",
                        BitConverter.ToString(hash).Replace("-", string.Empty) + ".device-authority-refresh.dpapi");
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        /// <summary>
        /// Loopback device authority: answers each token request with a token for the posted claims,
        /// carrying the current Decision and signed with a throwaway key under the embedded key id.
        /// </summary>
        private sealed class DeviceAuthority : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// Generated anew for each authority instance, so no signature it makes can carry over
            /// between runs.
            /// </summary>
            private readonly RsaSecurityKey _key = new RsaSecurityKey(new RSACryptoServiceProvider(2048)) { KeyId = "ralsalor-device-authority-2026-dev-01" };

            public DeviceAuthority()
            {
                // Port 0 lets the system pick a free loopback port; the probe is stopped so the
                // HttpListener can bind that port under its prefix.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                BaseUri = new Uri($"http://127.0.0.1:{((IPEndPoint) probe.LocalEndpoint).Port}/");
                probe.Stop();
                _listener.Prefixes.Add(BaseUri.ToString());
                _listener.Start();
                // Serving runs on the thread pool until Dispose closes the listener and
                // IsListening turns false.
                Task.Run(ServeAsync);
            }

            public Uri BaseUri { get; }
            /// <summary>
            /// Written by the test thread and read by the serving loop for the next token.
            /// </summary>
            public string Decision { get; set; } = "DENY";
            /// <summary>
            /// Each entry is appended before the response is written, so once an awaited call has
            /// its answer, its request is already in this list.
            /// </summary>
            public List<Dictionary<string, string>> Requests { get; } = new List<Dictionary<string, string>>();

            private async Task ServeAsync()
            {
                while (_listener.IsListening)
                {
                    var context = await _listener.GetContextAsync();
                    string form;
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        form = reader.ReadToEnd();
                    }

                    // Splits form pairs on '&' and '=' and unescapes only the values. Every pair
                    // must contain '=', and a repeated key makes ToDictionary throw.
                    var claims = form.Split('&').Select(pair => pair.Split('='))
                        .ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));
                    Requests.Add(claims);
                    var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    // Echoing the request's family, model, device, installation id and nonce makes
                    // the token match the call it answers; exp lies 300 seconds, five minutes,
                    // after nbf and iat.
                    var payload = new JwtPayload
                    {
                        { "iss", "ralsalor-device-authorization" }, { "aud", "ralsalor-windows-client" },
                        { "decision", Decision }, { "family", claims["family"] }, { "model", claims["model"] },
                        { "device_id", claims["device_id"] }, { "installation_id", claims["installation_id"] },
                        { "nonce", claims["nonce"] }, { "policy_version", "1" }, { "ver", "1" },
                        { "nbf", now }, { "iat", now }, { "exp", now + 300 }
                    };
                    var token = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(
                        new JwtHeader(new SigningCredentials(_key, SecurityAlgorithms.RsaSha256)), payload));
                    // A compact JWT is made of base64url segments and dots, so ASCII encodes it
                    // byte for byte; the length is set before the body is written.
                    var body = Encoding.ASCII.GetBytes(token);
                    context.Response.ContentLength64 = body.Length;
                    await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
                    context.Response.Close();
                }
            }

            /// <summary>
            /// Closing stops the listener, which ends the serve loop's while condition.
            /// </summary>
            public void Dispose() => _listener.Close();
        }

        /// <summary>
        /// Supplies the test's installation id as RalsalorId; the checksum variant returns the same
        /// string.
        /// </summary>
        private sealed class IdReader : IRalsalorIdReader
        {
            public IdReader(string ralsalorId) => RalsalorId = ralsalorId;
            public Guid MachineGuid => Guid.Empty;
            public string RalsalorId { get; }
            public string RalsalorIdWithChecksum => RalsalorId;
        }

        /// <summary>
        /// Internal so the domain configuration test can reuse it. RemoteServerAddress is its only
        /// value set from outside; the other flags and URLs are fixed.
        /// </summary>
        internal sealed class AppSettings : IApplicationSettingsWrapper
        {
            public AppSettings(string remoteServerAddress) => RemoteServerAddress = remoteServerAddress;
            public bool AuthenticationSupported => true;
            public bool DeviceBackupSupported => false;
            public string BouncerServerUrl => null;
            public bool MarkingDocumentVersionControl => false;
            public bool ReportErrors => false;
            public string ErrorServerUrl => null;
            public string PrinterServerUrl => null;
            public string RemoteServerAddress { get; }
        }

        private sealed class UserSettings : IDefaultSettingsWrapper
        {
            /// <summary>
            /// CommonFolder is the per-test subfolder; the other members keep their defaults or do
            /// nothing.
            /// </summary>
            public UserSettings(string commonFolder) => CommonFolder = commonFolder;
            public void Upgrade() { }
            public void Save() { }
            public string LanguageCode { get; set; }
            public string CommonFolder { get; }
            public string EpsonHotFolderPath { get; set; }
            public string LastUpdateInstaller { get; set; }
            public string LicenseFile => null;
            public int MarkerScale { get; set; }
            public ImmutableList<SupportedLanguageModel> SupportedLanguages => ImmutableList<SupportedLanguageModel>.Empty;
            public string UpdateBranch { get; set; }
            public int LicenseReminder { get; set; }
            public string GdprPoliciesAddress => null;
            public string RefreshToken { get; set; }
            public string UserFullName { get; set; }
            public string UserEmail { get; set; }
            public string UserId { get; set; }
            public string UserCountry { get; set; }
            public bool UserCompanyAssigned { get; set; }
            public string Domain { get; set; }
            public string CurrentCloudFile { get; set; }
        }
    }
}
