/*
 * Thin IHttpClientWrapper over one HttpClient that each instance creates and disposes. The header
 * methods change DefaultRequestHeaders, so they affect every later request on the instance. The
 * send methods forward to HttpClient unchanged, so errors and cancellations surface exactly as
 * HttpClient raises them.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Norbeza.Infrastructure.Networking.Wrappers
{
	public class HttpClientWrapper : IHttpClientWrapper
	{
		private readonly HttpClient _client;

		public HttpClientWrapper()
		{
			_client = new HttpClient();
		}

		/// <summary>
		/// Follows the standard dispose pattern. The virtual overload disposes the inner HttpClient
		/// regardless of the flag.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			_client.Dispose();
		}

		public Uri BaseAddress
		{
			get => _client.BaseAddress;
			set => _client.BaseAddress = value;
		}

		public void AddAcceptHeader(string acceptHeader)
		{
			// Appends to the Accept list, so calling it twice with the same value leaves two
			// entries.
			_client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(acceptHeader));
		}

		public void AddUserAgentHeader(string userAgent)
		{
			// ParseAdd throws FormatException if the string is not valid user-agent syntax, for
			// example an empty string.
			_client.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
		}

		/// <summary>
		/// Adds without checking for an existing Authorization value.
		/// </summary>
		public void AddAuthorizationHeader(string token)
		{
			_client.DefaultRequestHeaders.Add("Authorization", $"Bearer {token}");
		}

		/// <summary>
		/// Removing any existing value first lets this be called before every attempt with a fresh
		/// token, keeping one Authorization header.
		/// </summary>
		public void AssureAuthorizationHeader(string token)
		{
			if (_client.DefaultRequestHeaders.Contains("Authorization"))
			{
				_client.DefaultRequestHeaders.Remove("Authorization");
			}

			_client.DefaultRequestHeaders.Add("Authorization", $"Bearer {token}");
		}

		public Task<HttpResponseMessage> GetAsync(Uri requestUri)
		{
			return _client.GetAsync(requestUri);
		}

		public Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content)
		{
			return _client.PostAsync(requestUri, content);
		}

		public Task<HttpResponseMessage> PutAsync(Uri requestUri, HttpContent content)
		{
			return _client.PutAsync(requestUri, content);
		}

		public Task<HttpResponseMessage> DeleteAsync(Uri requestUri)
		{
			return _client.DeleteAsync(requestUri);
		}

		public Task<string> GetStringAsync(Uri requestUri)
		{
			// HttpClient.GetStringAsync throws HttpRequestException on a non-success status.
			return _client.GetStringAsync(requestUri);
		}
	}
}
