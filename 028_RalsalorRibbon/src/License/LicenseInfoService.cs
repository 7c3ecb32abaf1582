/*
 * Queries the licence server with GET requests and passes activation codes on to the licence file
 * writer. Each query method builds a path with escaped query values plus a failure factory for its
 * own result type. The generic GetAsync joins that path to RemoteServerAddress, sends it with the
 * shared user agent and deserialises the JSON reply into the type. A missing reply, a non-success
 * status or a null deserialisation all produce the factory's failed result, so callers receive an
 * object with Success false rather than null.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Business.Factories;
using Ralsalor.Business.Service;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.License
{
    /// <summary>
    /// Asks the licence server at RemoteServerAddress for the holder of a licence and for the
    /// current activation code of a Ralsalor ID (JSON answers), and stores an activation code in the
    /// licence file. No answer, or one that is no success status, gives a failed result with the
    /// HTTP request error text.
    /// </summary>
    public class LicenseInfoService : ILicenseInfoService
    {
        internal const string HolderPath = "/Api/License/Holder";
        internal const string ActivationCodePath = "/Api/License/ActivationCode";

        private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;
        private readonly IHttpClientService _httpClientService;
        private readonly ISerializer _serializer;
        private readonly ILicenseFileWriter _licenseFileWriter;

        public LicenseInfoService(IApplicationSettingsWrapper applicationSettingsWrapper, IHttpClientService httpClientService,
            ISerializer serializer, ILicenseFileWriter licenseFileWriter)
        {
            _applicationSettingsWrapper = applicationSettingsWrapper;
            _httpClientService = httpClientService;
            _serializer = serializer;
            _licenseFileWriter = licenseFileWriter;
        }

        public Task<LicenseHolderResponse> GetLicenseInfoAsync(string serial)
        {
            // EscapeDataString keeps reserved characters from breaking the query: a serial A&B=C
            // is sent as A%26B%3DC. A null serial throws ArgumentNullException before any request
            // is made.
            return GetAsync(HolderPath + "?serial=" + Uri.EscapeDataString(serial),
                message => new LicenseHolderResponse { Success = false, ErrorMessage = message });
        }

        public Task<LicenseHolderResponse> GetLicenseInfoAsync(string ralsalorId, string activationCode)
        {
            // This uses the same holder path as the serial lookup but identifies the licence by ID
            // and activation code. Both values are escaped separately and joined with &.
            return GetAsync(HolderPath + "?ralsalorId=" + Uri.EscapeDataString(ralsalorId) + "&activationCode=" + Uri.EscapeDataString(activationCode),
                message => new LicenseHolderResponse { Success = false, ErrorMessage = message });
        }

        public Task<ActivationInfo> GetActivationCodeAsync(string ralsalorId)
        {
            return GetAsync(ActivationCodePath + "?ralsalorId=" + Uri.EscapeDataString(ralsalorId),
                message => new ActivationInfo { Success = false, ErrorMessage = message });
        }

        public void UpdateActivationCode(string actCo)
        {
            // This makes no server request; the code is only forwarded to the licence file writer.
            _licenseFileWriter.UpdateActivationCode(actCo);
        }

        /// <summary>
        /// The failure delegate lets one method serve all three response types. It is called with
        /// the HTTP error text whenever there is no usable reply.
        /// </summary>
        private async Task<T> GetAsync<T>(string pathAndQuery, Func<string, T> failure) where T : class
        {
            var uri = new Uri(_applicationSettingsWrapper.RemoteServerAddress.TrimEnd('/') + pathAndQuery);
            HttpResponseMessage response = await _httpClientService.GetAsync(uri, UserAgentStaticFactory.UserAgent);
            if (response == null || !response.IsSuccessStatusCode)
            {
                return failure(Resources.HttpRequestError);
            }

            var json = await response.Content.ReadAsStringAsync();
            return _serializer.Deserialize<T>(json) ?? failure(Resources.HttpRequestError);
        }
    }
}
