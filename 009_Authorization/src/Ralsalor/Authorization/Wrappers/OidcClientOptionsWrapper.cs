using System.Globalization;
using Norbeza.Infrastructure.Authorization.Wrappers;

namespace Ralsalor.Authorization.Wrappers
{
    /// <summary>
    /// OIDC client settings of the desktop client. The redirect goes to the loopback port of the
    /// browser, whose LoopbackHttpListener drops the 12 characters of "/signin-oidc" from the raw URL.
    /// </summary>
    public class OidcClientOptionsWrapper : IOidcClientOptionsWrapper
    {
        private readonly IBrowserWithDynamicPort _browser;

        public OidcClientOptionsWrapper(IBrowserWithDynamicPort browser)
        {
            _browser = browser;
        }

        public string ClientId => "ralsalor-windows-client";

        public string RedirectUri => string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/signin-oidc", _browser.Port);

        /// <summary>
        /// offline_access asks for the refresh token that signs the user in again at the next start.
        /// </summary>
        public string Scope => "openid profile email offline_access";
    }
}
