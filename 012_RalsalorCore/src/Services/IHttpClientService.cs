/*
 * Contract for the remote request service: synchronous and asynchronous GETs that take a query
 * string, and form-posting calls, each with an optional token variant that adds authorization and
 * may return null when the request fails.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ralsalor.Core.Services
{
    public interface IHttpClientService
    {
        HttpResponseMessage GetResponseResult(string methodName, string parameters);
        Task<HttpResponseMessage> GetResponseResultAsync(string methodName, string parameters);
        Task<HttpResponseMessage> GetResponseResultWithTokenAsync(string token, string methodName, string parameters);

        Task<HttpResponseMessage> PostResponseResultAsync(string methodName,
            IEnumerable<KeyValuePair<string, string>> parameters);

        Task<HttpResponseMessage> PostResponseResultWithTokenAsync(string token, string methodName,
            IEnumerable<KeyValuePair<string, string>> parameters);
    }
}
