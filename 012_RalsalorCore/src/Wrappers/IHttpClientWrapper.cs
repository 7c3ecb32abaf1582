/*
 * Thin disposable abstraction over an HTTP client that exposes only base address, timeout, header
 * setup and GET and POST calls, so the service can use a substitute client.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ralsalor.Core.Wrappers
{
    public interface IHttpClientWrapper : IDisposable
    {
        Uri BaseAddress { get; set; }
        TimeSpan Timeout { get; set; }

        void AddAcceptHeader(string acceptHeader);
        void AddUserAgentHeader(string userAgent);
        void AddAuthorizationHeader(string token);

        Task<HttpResponseMessage> GetAsync(string requestUri);
        Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content);
    }
}
