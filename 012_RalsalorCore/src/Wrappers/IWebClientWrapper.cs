using System;
using System.Collections.Specialized;

namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Web requests through one client; callers dispose it after use.
    /// </summary>
    public interface IWebClientWrapper : IDisposable
    {
        void SetCredentials(string username, string password);

        byte[] PostValues(string address, NameValueCollection data);

        string DownloadString(string address);
    }
}
