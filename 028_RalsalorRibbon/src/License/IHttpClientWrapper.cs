using System.Collections.Generic;
using System.Net.Http;

namespace Ralsalor.Ribbon.License
{
#pragma warning disable SA1649 // File name must match first type name
    /// <summary>
    /// Wraps the HTTP calls to the licence server so the view model can work with a substitute.
    /// </summary>
    public interface IHttpClientWrapper
#pragma warning restore SA1649 // File name must match first type name
    {
        /// <summary>
        /// Creates a HttpResponseMessage from an remote url address
        /// </summary>
        HttpResponseMessage GetResponseResult(string methodName, string parameters);

        /// <summary>
        /// Creates a HttpResponseMessage from an remote url address
        /// </summary>
        HttpResponseMessage PostResponseResult(
            string methodName,
            IEnumerable<KeyValuePair<string, string>> parameters);

        /// <summary>
        /// Requests activation from the remote server.
        /// </summary>
        ActivationResponse RequestOnlineActivation(RegistrationInfo registrationInfo, string ralsalorId, string serial);
    }
}
