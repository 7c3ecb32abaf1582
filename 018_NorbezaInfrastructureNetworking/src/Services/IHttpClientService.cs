/*
 * Plain HTTP calls that take an absolute request URI and a user-agent string on every call. The
 * implementation shown returns null instead of throwing on HttpRequestException, so callers check
 * for null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Norbeza.Infrastructure.Networking.Services
{
	public interface IHttpClientService
	{
		Task<HttpResponseMessage> GetAsync(Uri requestUri, string userAgent);

		/// <summary>
		/// The pairs are sent as a form-url-encoded body.
		/// </summary>
		Task<HttpResponseMessage> PostAsync(Uri requestUri, IEnumerable<KeyValuePair<string, string>> postContent,
			string userAgent);

		Task<HttpResponseMessage> PutAsync(Uri requestUri, IEnumerable<KeyValuePair<string, string>> putContent,
			string userAgent);

		Task<HttpResponseMessage> DeleteAsync(Uri requestUri, string userAgent);
		/// <summary>
		/// Returns the body text rather than the response message.
		/// </summary>
		Task<string> GetStringAsync(Uri requestUri, string userAgent);
	}
}
