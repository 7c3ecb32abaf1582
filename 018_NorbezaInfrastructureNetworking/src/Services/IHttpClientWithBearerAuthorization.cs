/*
 * Bearer-token versions of the HTTP calls, extending the plain client contract. In the
 * implementation shown, each call reads the stored token. On a 401 it refreshes the token once and
 * repeats the request.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Norbeza.Infrastructure.Networking.Services
{
	public interface IHttpClientWithBearerAuthorization : IHttpClientService
	{
		Task<HttpResponseMessage> GetWithTokenAsync(Uri requestUri, string userAgent);

		Task<HttpResponseMessage> PostWithTokenAsync(Uri requestUri, IEnumerable<KeyValuePair<string, string>> postContent,
			string userAgent);

		/// <summary>
		/// Wraps the bytes in a multipart body under the form field formFile with the given file
		/// name.
		/// </summary>
		Task<HttpResponseMessage> PostFileWithTokenAsync(Uri requestUri, byte[] file, string fileName, string userAgent);

		/// <summary>
		/// Sends caller-built multipart content, which stays owned by the caller.
		/// </summary>
		Task<HttpResponseMessage> PostFileWithTokenAsync(Uri requestUri, MultipartFormDataContent postContent,
			string userAgent);

		Task<HttpResponseMessage> PutWithTokenAsync(Uri requestUri, IEnumerable<KeyValuePair<string, string>> putContent,
			string userAgent);
		
		/// <summary>
		/// Sends a raw byte body instead of form fields.
		/// </summary>
		Task<HttpResponseMessage> PutWithTokenAsync(Uri requestUri, ByteArrayContent putContent,
			string userAgent);

		Task<HttpResponseMessage> PutFileWithTokenAsync(Uri requestUri, byte[] file, string fileName, string userAgent);
		
		/// <summary>
		/// Same PUT as the byte-array overload, but the caller supplies the multipart content.
		/// </summary>
		Task<HttpResponseMessage> PutFileModelWithTokenAsync(Uri requestUri, MultipartFormDataContent content,
			string userAgent);

		Task<HttpResponseMessage> DeleteWithTokenAsync(Uri requestUri, string userAgent);

	}
}
