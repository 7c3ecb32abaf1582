/*
 * Adds bearer-token requests on top of HttpClientService. Each method creates one wrapper and
 * builds its content. It then passes RequestTokenRefreshAsync a lambda that takes a token, sets
 * the Authorization header and calls the inherited Internal send. RequestTokenRefreshAsync reads
 * the stored token and sends. On a 401 it refreshes the token through the native authentication
 * service, stores the result, reads the new token and sends once more on the same wrapper.
 * AssureAuthorizationHeader replaces the header, so the retry carries only the new token.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Authorization.Services;
using Norbeza.Infrastructure.Networking.Wrappers;

namespace Norbeza.Infrastructure.Networking.Services
{
	public class HttpClientWithBearerAuthorization : HttpClientService, IHttpClientWithBearerAuthorization
	{
		/// <summary>
		/// Used only to exchange the stored refresh token for new token data after a 401.
		/// </summary>
		private readonly INativeAuthenticationService _nativeAuthenticationService;
		/// <summary>
		/// Holds the current token and refresh token; it is both read before each attempt and
		/// written after a refresh.
		/// </summary>
		private readonly IStoreTokenService _storeTokenService;

		public HttpClientWithBearerAuthorization(
			Func<IHttpClientWrapper> createHttpClient,
			ILogger<IHttpClientWithBearerAuthorization> logger,
			INativeAuthenticationService nativeAuthenticationService,
			IStoreTokenService storeTokenService) : base(createHttpClient, logger)
		{
			_nativeAuthenticationService = nativeAuthenticationService;
			_storeTokenService = storeTokenService;
		}

		/// <summary>
		/// Makes at most two attempts. The second response is returned whatever its status,
		/// including another 401.
		/// </summary>
		public async Task<HttpResponseMessage> RequestTokenRefreshAsync(Func<string, Task<HttpResponseMessage>> task)
		{
			var token = await _storeTokenService.GetTokenAsync();
			var response = await task(token);

			// A null response gives a null StatusCode, which is not Unauthorized, so null is
			// returned without a refresh.
			if (response?.StatusCode != HttpStatusCode.Unauthorized)
			{
				return response;
			}
			// Storing the refresh result must come before GetTokenAsync, because the new token is
			// read back from the store rather than taken from the refresh result.
			var refreshTokenResult = await _nativeAuthenticationService.RefreshToken(_storeTokenService.GetRefreshToken());
			await _storeTokenService.StoreTokenData(refreshTokenResult);
			var newToken = await _storeTokenService.GetTokenAsync();
			return await task(newToken);
		}

		public async Task<HttpResponseMessage> GetWithTokenAsync(Uri requestUri, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				return await RequestTokenRefreshAsync(
					token =>
					{
						// The lambda runs once per attempt, so the header is reset with whichever
						// token RequestTokenRefreshAsync passes in.
						client.AssureAuthorizationHeader(token);
						return GetInternalAsync(client, requestUri, userAgent);
					});
			}
		}

		public async Task<HttpResponseMessage> PostWithTokenAsync(Uri requestUri,
			IEnumerable<KeyValuePair<string, string>> postContent, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				// The content is built once outside the lambda, so both attempts send the same
				// content instance.
				var content = new FormUrlEncodedContent(postContent);

				return await RequestTokenRefreshAsync(token =>
				{
					client.AssureAuthorizationHeader(token);
					return PostInternalAsync(client, requestUri, content, userAgent);
				});
			}
		}

		public async Task<HttpResponseMessage> PostFileWithTokenAsync(Uri requestUri, byte[] file, string fileName,
			string userAgent)
		{
			// The multipart content and the file part are disposed after the awaited request,
			// including any retry, has finished.
			using (var client = CreateHttpClient())
			using (var content = new MultipartFormDataContent())
			using (var fileContent = new ByteArrayContent(file))
			{
				// The file part itself is labelled multipart/form-data, and it is added under the
				// form field name formFile with the given file name.
				fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
				content.Add(fileContent, "formFile", fileName);

				return await RequestTokenRefreshAsync(token =>
				{
					client.AssureAuthorizationHeader(token);
					return PostInternalAsync(client, requestUri, content, userAgent);
				});
			}
		}

		public async Task<HttpResponseMessage> PostFileWithTokenAsync(Uri requestUri,
			MultipartFormDataContent postContent, string userAgent)
		{
			// The caller's multipart content is not disposed here; the caller keeps ownership of
			// it.
			using (var client = CreateHttpClient())
			{
				return await RequestTokenRefreshAsync(token =>
				{
					client.AssureAuthorizationHeader(token);
					return PostInternalAsync(client, requestUri, postContent, userAgent);
				});
			}
		}

		public async Task<HttpResponseMessage> PutWithTokenAsync(Uri requestUri,
			IEnumerable<KeyValuePair<string, string>> putContent, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				var content = new FormUrlEncodedContent(putContent);

				return await RequestTokenRefreshAsync(token =>
				{
					client.AssureAuthorizationHeader(token);
					return PutInternalAsync(client, requestUri, content, userAgent);
				});
			}
		}
		
		/// <summary>
		/// The byte content is sent as given, with whatever headers the caller set on it, and it is
		/// not disposed here.
		/// </summary>
		public async Task<HttpResponseMessage> PutWithTokenAsync(Uri requestUri,
			ByteArrayContent putContent, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				return await RequestTokenRefreshAsync(token =>
				{
					client.AssureAuthorizationHeader(token);
					return PutInternalAsync(client, requestUri, putContent, userAgent);
				});
			}
		}

		/// <summary>
		/// Builds the same formFile multipart body as PostFileWithTokenAsync with a byte array, but
		/// sends it with PUT.
		/// </summary>
		public async Task<HttpResponseMessage> PutFileWithTokenAsync(Uri requestUri, byte[] file, string fileName, string userAgent)
		{
			using (var client = CreateHttpClient())
			using (var content = new MultipartFormDataContent())
			using (var fileContent = new ByteArrayContent(file))
			{
				fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("multipart/form-data");
				content.Add(fileContent, "formFile", fileName);

				return await RequestTokenRefreshAsync(token =>
				{
					client.AssureAuthorizationHeader(token);
					return PutInternalAsync(client, requestUri, content, userAgent);
				});
			}
		}

		/// <summary>
		/// Sends caller-built multipart content with PUT; as with the POST overload, the content is
		/// left for the caller to dispose.
		/// </summary>
		public async Task<HttpResponseMessage> PutFileModelWithTokenAsync(Uri requestUri,
			MultipartFormDataContent content, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				return await RequestTokenRefreshAsync(token =>
				{
					client.AssureAuthorizationHeader(token);
					return PutInternalAsync(client, requestUri, content, userAgent);
				});
			}
		}
		/// <summary>
		/// No content is involved, so both attempts differ only in the Authorization header.
		/// </summary>
		public async Task<HttpResponseMessage> DeleteWithTokenAsync(Uri requestUri, string userAgent)
		{
			using (var client = CreateHttpClient())
			{
				return await RequestTokenRefreshAsync(token =>
				{
					client.AssureAuthorizationHeader(token);
					return DeleteInternalAsync(client, requestUri, userAgent);
				});
			}
		}
	}
}
