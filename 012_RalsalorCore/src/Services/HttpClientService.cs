/*
 * Sends GET and POST requests to a remote server whose address comes from application settings,
 * creating a fresh client from the injected factory for each call and disposing it once the
 * request finishes. Public methods prepare the client, optionally adding an authorization token,
 * then hand it to shared helpers that set the base address, a JSON accept header and the user
 * agent. Caught request failures are logged at debug level and turned into a null response, so
 * callers must check for null as well as the status code.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Ralsalor.Core.Wrappers;
using Ralsalor.Core.Interaction;
using System.Reflection;
using ILoggerFacade = Ralsalor.Core.Interaction.ILoggerFacade;

namespace Ralsalor.Core.Services
{
    /// <summary>
    /// <para>Usage notes: https://msdn.microsoft.com/en-us/library/system.net.http.httpclient(v=vs.118).aspx</para>
    /// <para>Examples: https://msdn.microsoft.com/en-us/library/dd997363(v=vs.118).aspx https://msdn.microsoft.com/en-us/library/jj553245(v=vs.118).aspx</para>
    /// </summary>
    public class HttpClientService : IHttpClientService
    {
        protected readonly IApplicationSettingsWrapper ApplicationSettingsWrapper;
        private readonly Func<IHttpClientWrapper> _createHttpClient;
        private readonly ILoggerFacade _loggerFacade;
        protected readonly string UserAgent;

        public HttpClientService(IApplicationSettingsWrapper applicationSettingsWrapper, Func<IHttpClientWrapper> createHttpClient, ILoggerFacade loggerFacade)
        {
            ApplicationSettingsWrapper = applicationSettingsWrapper;
            _createHttpClient = createHttpClient;
            _loggerFacade = loggerFacade;
            // If there is no entry assembly, the null version concatenates as empty text, leaving
            // "Ralsalor " with a trailing space.
            UserAgent = "Ralsalor " + Assembly.GetEntryAssembly()?.GetName().Version;
        }

        public HttpResponseMessage GetResponseResult(string methodName, string parameters)
        {
            // The client is disposed when this block exits, but the returned response is not, so
            // the caller owns it.
            using (var client = _createHttpClient())
            {
                // The method name is appended directly to the configured server address, so a
                // setting ending in "/api/" plus "users" gives ".../api/users"; parameters is then
                // passed as the request URI.
                client.BaseAddress = new Uri(ApplicationSettingsWrapper.RemoteServerAddress + methodName);

                client.AddAcceptHeader("application/json");
                client.AddUserAgentHeader(UserAgent);

                try
                {
                    var responseGetAsync = client.GetAsync(parameters);
                    // Reading Result blocks until the request completes and wraps any fault in an
                    // AggregateException; that fault is caught below and becomes null without
                    // being logged.
                    return responseGetAsync.Result;
                }
                catch (AggregateException)
                {
                    return null;
                }
            }
        }

        public async Task<HttpResponseMessage> GetResponseResultAsync(string methodName, string parameters)
        {
            using (var client = _createHttpClient())
            {
                // Awaiting inside the using block keeps the client alive until the request has
                // finished.
                return await GetInternalAsync(client, methodName, parameters);
            }
        }

        public async Task<HttpResponseMessage> GetResponseResultWithTokenAsync(string token, string methodName, string parameters)
        {
            using (var client = _createHttpClient())
            {
                // The token is set before the shared setup, which only adds the accept and user
                // agent headers and leaves authorization in place.
                client.AddAuthorizationHeader(token);

                return await GetInternalAsync(client, methodName, parameters);
            }
        }

        private async Task<HttpResponseMessage> GetInternalAsync(IHttpClientWrapper client, string methodName, string parameters)
        {
            client.BaseAddress = new Uri(ApplicationSettingsWrapper.RemoteServerAddress + methodName);

            client.AddAcceptHeader("application/json");
            client.AddUserAgentHeader(UserAgent);

            try
            {
                var responseGetAsync = await client.GetAsync(parameters);
                // The status code is cast to int so the log shows the number, for example 404.
                _loggerFacade.Debug($"Request {methodName} response ({(int)responseGetAsync.StatusCode})");
                return responseGetAsync;
            }
            catch (AggregateException)
            {
                _loggerFacade.Debug("Request " + methodName + " failed");
                return null;
            }
            catch (HttpRequestException)
            {
                _loggerFacade.Debug("Request " + methodName + " failed");
                return null;
            }
        }

        //POST

        public async Task<HttpResponseMessage> PostResponseResultAsync(string methodName, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            using (var client = _createHttpClient())
            {
                return await PostInternalAsync(client, methodName, parameters);
            }
        }

        protected async Task<HttpResponseMessage> PostInternalAsync(IHttpClientWrapper client, string methodName,
            IEnumerable<KeyValuePair<string, string>> parameters)
        {
            // Only the POST path sets a timeout; GET requests keep whatever timeout the created
            // client has.
            client.Timeout = TimeSpan.FromSeconds(60);

            // Unlike GET, the base address excludes the method name, which is passed to PostAsync
            // as the relative request URI instead.
            client.BaseAddress = new Uri(ApplicationSettingsWrapper.RemoteServerAddress);

            client.AddAcceptHeader("application/json");
            client.AddUserAgentHeader(UserAgent);

            // Pairs are form-encoded, so ("a","1") and ("b","x y") become "a=1&b=x+y"; this runs
            // outside the try, so an error here is not caught.
            var content = new FormUrlEncodedContent(parameters);
            try
            {
                var responsePostAsync = await client.PostAsync(methodName, content);
                _loggerFacade.Debug($"Request {methodName} response ({(int)responsePostAsync.StatusCode})");
                 return responsePostAsync;
            }
            catch (AggregateException)
            {
                _loggerFacade.Debug("Request " + methodName + " failed");
                return null;
            }
            catch (HttpRequestException)
            {
                _loggerFacade.Debug("Request " + methodName + " failed");
                return null;
            }
        }

        public async Task<HttpResponseMessage> PostResponseResultWithTokenAsync(string token, string methodName,
            IEnumerable<KeyValuePair<string, string>> parameters)
        {
            using (var client = _createHttpClient())
            {
                // Authorization is added before PostInternalAsync because that helper only adds
                // the accept and user agent headers.
                client.AddAuthorizationHeader(token);

                return await PostInternalAsync(client, methodName, parameters);
            }
        }
    }
}
