/*
 * Wraps one WebClient owned by this object. Credentials set once apply to later calls. Posts send
 * form-encoded values and return the raw response bytes, and downloads return the body as text.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Core.Wrappers
{
    public sealed class WebClientWrapper : IWebClientWrapper, IDisposable
    {
        private const string PostMethod = "POST";

         private readonly WebClient _client = new WebClient();

        /// <summary>
        /// Releases the client, after which the other methods can't be used.
        /// </summary>
        public void Dispose() => _client.Dispose();
        public void SetCredentials(string username, string password) => _client.Credentials = new NetworkCredential(username, password);
        public byte[] PostValues(string address, NameValueCollection data) => _client.UploadValues(address, PostMethod, data);
        public string DownloadString(string address) => _client.DownloadString(address);
    }
}
