/*
 * Sends GET, POST, PUT and DELETE requests through an IHttpClientWrapper obtained from a factory.
 * Each public method creates a new wrapper and disposes it once the awaited call returns. The
 * public methods hand the wrapper to a protected *InternalAsync method. That method sets the JSON
 * Accept and user-agent headers, sends the request and logs the numeric status at debug level. An
 * HttpRequestException is logged and turned into a null result, so callers must check for null.
 * The Internal methods take the client as a parameter, which lets a derived class send several
 * requests on one wrapper.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Networking.Wrappers;

namespace Norbeza.Infrastructure.Networking.Services
{
	public class HttpClientService : IHttpClientService
	{
		/// <summary>
		/// Invoked once per public call here; derived classes call it the same way to get their own
		/// per-call wrapper.
		/// </summary>
		protected readonly Func<IHttpClientWrapper> CreateHttpClient;
		private readonly ILogger<IHttpClientService> _logger;

		public HttpClientService(Func<IHttpClientWrapper> createHttpClient, ILogger<IHttpClientService> logger)
		{
			CreateHttpClient = createHttpClient;
			_logger = logger;
		}

		/// <summary>
		/// The headers are added to the wrapper's default headers, so they apply to every later
		/// request made on the same client instance.
		/// </summary>
		protected async Task<HttpResponseMessage> GetInternalAsync(IHttpClientWrapper client, Uri requestUri,
			string userAgent)
		{
			client.AddAcceptHeader("application/json");
			client.AddUserAgentHeader(userAgent);

			try
			{
				var result = await client.GetAsync(requestUri);

				// Casting to int logs the numeric code, for example 404 rather than NotFound.
				_logger.LogDebug("GET request {Url} response ({StatusCode})", requestUri.ToString(),
					(int) result.StatusCode);

				return result;
			}
			catch (HttpRequestException)
			{
				_logger.LogError("GET request {Url} failed", requestUri.ToString());

				// Only HttpRequestException is caught. Other exceptions from the send, such as
				// cancellation or timeout, propagate.
				return null;
			}
		}

		public async Task<HttpResponseMessage> GetAsync(Uri requestUri, string userAgent)
		{
			// The wrapper is disposed after the awaited response comes back; the response object
			// is returned to the caller undisposed.
			using (var client = CreateHttpClient())
			{
				return await GetInternalAsync(client, requestUri, userAgent);
			}
		}

		protected async Task<HttpResponseMessage> PostInternalAsync(IHttpClientWrapper client, Uri requestUri,
			HttpContent content, string userAgent)
		{
			client.AddAcceptHeader("application/json");
			client.AddUserAgentHeader(userAgent);

			try
			{
				var result = await client.PostAsync(requestUri, content);

				_logger.LogDebug("POST request {Url} response ({StatusCode})",
					requestUri.ToString(), (int) result.StatusCode);

				return result;
			}
			catch (HttpRequestException)
			{
				_logger.LogError("POST request {Url} failed", requestUri.ToString());

				return null;
			}
		}

		public async Task<HttpResponseMessage> PostAsync(Uri requestUri,
			IEnumerable<KeyValuePair<string, string>> postContent, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				// FormUrlEncodedContent joins the pairs as key=value with &. For example, a=1 and
				// b=x y become a=1&b=x+y.
				var content = new FormUrlEncodedContent(postContent);

				return await PostInternalAsync(client, requestUri, content, userAgent);
			}
		}

		protected async Task<HttpResponseMessage> PutInternalAsync(IHttpClientWrapper client, Uri requestUri,
			HttpContent content, string userAgent)
		{
			client.AddAcceptHeader("application/json");
			client.AddUserAgentHeader(userAgent);

			try
			{
				var result = await client.PutAsync(requestUri, content);

				_logger.LogDebug("PUT request {Url} response ({StatusCode})",
					requestUri.ToString(), (int) result.StatusCode);

				return result;
			}
			catch (HttpRequestException)
			{
				_logger.LogError("PUT request {Url} failed", requestUri.ToString());

				return null;
			}
		}

		public async Task<HttpResponseMessage> PutAsync(Uri requestUri,
			IEnumerable<KeyValuePair<string, string>> putContent, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				var content = new FormUrlEncodedContent(putContent);

				return await PutInternalAsync(client, requestUri, content, userAgent);
			}
		}

		protected async Task<HttpResponseMessage> DeleteInternalAsync(IHttpClientWrapper client, Uri requestUri,
			string userAgent)
		{
			client.AddAcceptHeader("application/json");
			client.AddUserAgentHeader(userAgent);

			try
			{
				var result = await client.DeleteAsync(requestUri);

				_logger.LogDebug("DELETE request {Url} response ({StatusCode})",
					requestUri.ToString(), (int) result.StatusCode);

				return result;
			}
			catch (HttpRequestException)
			{
				_logger.LogError("DELETE request {Url} failed", requestUri.ToString());

				return null;
			}
		}

		public async Task<HttpResponseMessage> DeleteAsync(Uri requestUri, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				return await DeleteInternalAsync(client, requestUri, userAgent);
			}
		}

		/// <summary>
		/// Unlike the other methods this sets no Accept header and returns the body text directly.
		/// HttpClient.GetStringAsync throws HttpRequestException on a non-success status, so a 404
		/// also ends up as null here.
		/// </summary>
		public async Task<string> GetStringAsync(Uri requestUri, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				client.AddUserAgentHeader(userAgent);

				try
				{
					var result = await client.GetStringAsync(requestUri);

					// The whole response body is written to the debug log.
					_logger.LogDebug("GET request {Url} response ({Response})", requestUri.ToString(), result);

					return result;
				}
				catch (HttpRequestException)
				{
					_logger.LogError("GET request {Url} failed", requestUri.ToString());

					return null;
				}
			}
		}
	}
}
