/*
 * Abstraction over a disposable HTTP client, so services can create one per call through a
 * factory. Header methods configure defaults for later requests, and the send methods return the
 * raw response or body.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Norbeza.Infrastructure.Networking.Wrappers
{
	public interface IHttpClientWrapper : IDisposable
	{ 
		Uri BaseAddress { get; set; }
		
		void AddAcceptHeader(string acceptHeader);
		void AddUserAgentHeader(string userAgent);
		/// <summary>
		/// Adds without replacing any existing value.
		/// </summary>
		void AddAuthorizationHeader(string token);
		/// <summary>
		/// Replaces any existing Authorization value with the new bearer token.
		/// </summary>
		void AssureAuthorizationHeader(string token);

		Task<HttpResponseMessage> GetAsync(Uri requestUri);
		Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content);
		Task<HttpResponseMessage> PutAsync(Uri requestUri, HttpContent content);
		Task<HttpResponseMessage> DeleteAsync(Uri requestUri);
		Task<string> GetStringAsync(Uri requestUri);
	}
}
