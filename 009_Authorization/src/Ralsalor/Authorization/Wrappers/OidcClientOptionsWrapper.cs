using System.Globalization;
using Norbeza.Infrastructure.Authorization.Wrappers;
using Ralsalor.Core.Models;

namespace Ralsalor.Authorization.Wrappers
{
    /// <summary>
    /// OIDC client settings of the desktop client: the program's client id and scope
    /// (IApplicationOidcClientOptions). The redirect goes to the loopback port of the browser, whose
    /// LoopbackHttpListener drops the 12 characters of "/signin-oidc" from the raw URL.
    /// </summary>
    public class OidcClientOptionsWrapper : IOidcClientOptionsWrapper
    {
        private readonly IBrowserWithDynamicPort _browser;
        private readonly IApplicationOidcClientOptions _applicationOidcClientOptions;

        public OidcClientOptionsWrapper(IBrowserWithDynamicPort browser, IApplicationOidcClientOptions applicationOidcClientOptions)
        {
            _browser = browser;
            _applicationOidcClientOptions = applicationOidcClientOptions;
        }

        public string ClientId => _applicationOidcClientOptions.ClientId;

        public string RedirectUri => string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/signin-oidc", _browser.Port);

        public string Scope => _applicationOidcClientOptions.Scope;
    }
}
