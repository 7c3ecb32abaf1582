/*
 * Posts activation requests to the licence server and turns every outcome into an
 * ActivationResponse. Both public methods build a form dictionary, join a fixed path to
 * RemoteServerAddress through CreateUri, post with the shared user agent and hand the reply to
 * ReadAsync. The account variant posts through the bearer-authorised client instead of the plain
 * one. ReadAsync maps a missing reply, a non-success status or JSON that deserialises to null to
 * the same failed response, so callers get an object to check Success on and never null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Business.Factories;
using Ralsalor.Core.Wrappers;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.License
{
    /// <summary>
    /// Sends activation requests to the licence server at RemoteServerAddress as form posts and
    /// reads its JSON answer (Success, ErrorMessage, ActivationCode). The account activation is
    /// sent with the signed-in user's bearer token. No answer, or an answer that is no success
    /// status, is a refusal with the HTTP request error text.
    /// </summary>
    public class LicenseHttpClientService : ILicenseHttpClientService
    {
        /// <summary>
        /// These paths begin with a slash because CreateUri strips every trailing slash from the
        /// server address before appending them.
        /// </summary>
        internal const string ActivatePath = "/Api/License/Activate";
        internal const string ActivateForAccountPath = "/Api/License/ActivateForAccount";

        private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;
        private readonly IHttpClientService _httpClientService;
        private readonly IHttpClientWithBearerAuthorization _httpClientWithBearerAuthorization;
        private readonly ISerializer _serializer;

        public LicenseHttpClientService(IApplicationSettingsWrapper applicationSettingsWrapper, IHttpClientService httpClientService,
            IHttpClientWithBearerAuthorization httpClientWithBearerAuthorization, ISerializer serializer)
        {
            _applicationSettingsWrapper = applicationSettingsWrapper;
            _httpClientService = httpClientService;
            _httpClientWithBearerAuthorization = httpClientWithBearerAuthorization;
            _serializer = serializer;
        }

        public async Task<ActivationResponse> RequestOnlineActivationAsync(RegistrationInfo registrationInfo, string ralsalorId, string serial)
        {
            // Every holder field goes into the form as its own value. The newsletter flag is
            // written as True or False with the invariant culture, so its text does not depend on
            // the machine's culture.
            var content = new Dictionary<string, string>
            {
                ["ralsalorId"] = ralsalorId,
                ["serial"] = serial,
                ["companyName"] = registrationInfo.CompanyName,
                ["street"] = registrationInfo.Street,
                ["postCode"] = registrationInfo.PostCode,
                ["city"] = registrationInfo.City,
                ["country"] = registrationInfo.Country,
                ["firstName"] = registrationInfo.UserFirstName,
                ["lastName"] = registrationInfo.UserLastName,
                ["email"] = registrationInfo.Email,
                ["phone"] = registrationInfo.Phone,
                ["newsletter"] = registrationInfo.IsNewsletterActivated.ToString(CultureInfo.InvariantCulture)
            };

            var response = await _httpClientService.PostAsync(CreateUri(ActivatePath), content, UserAgentStaticFactory.UserAgent);
            return await ReadAsync(response);
        }

        public async Task<ActivationResponse> RequestOnlineAccountActivationAsync(string ralsalorId, string serial, bool tryToReauthorize)
        {
            // Only the ID, the serial and the reauthorize flag (True or False, invariant culture)
            // are sent; no holder details go with this request.
            var content = new Dictionary<string, string>
            {
                ["ralsalorId"] = ralsalorId,
                ["serial"] = serial,
                ["reauthorize"] = tryToReauthorize.ToString(CultureInfo.InvariantCulture)
            };

            var response = await _httpClientWithBearerAuthorization.PostWithTokenAsync(CreateUri(ActivateForAccountPath), content,
                UserAgentStaticFactory.UserAgent);
            return await ReadAsync(response);
        }

        private Uri CreateUri(string path)
        {
            // TrimEnd removes all trailing slashes, so an address ending in one slash, several
            // slashes or none gives the same URI. An address that is not an absolute URI makes the
            // Uri constructor throw UriFormatException.
            return new Uri(_applicationSettingsWrapper.RemoteServerAddress.TrimEnd('/') + path);
        }

        private async Task<ActivationResponse> ReadAsync(HttpResponseMessage response)
        {
            // Null is tested first, so IsSuccessStatusCode is never read on a missing reply.
            if (response == null || !response.IsSuccessStatusCode)
            {
                return new ActivationResponse { Success = false, ErrorMessage = Resources.HttpRequestError };
            }

            var json = await response.Content.ReadAsStringAsync();
            // A body that deserialises to null, such as the JSON literal null, gets the same
            // failed response as a bad status.
            return _serializer.Deserialize<ActivationResponse>(json)
                   ?? new ActivationResponse { Success = false, ErrorMessage = Resources.HttpRequestError };
        }
    }
}
