using Microsoft.Extensions.Logging.Abstractions;
using Norbeza.Infrastructure.Authorization.Wrappers;
using Ralsalor.Authorization;
using Ralsalor.Authorization.Wrappers;
using Ralsalor.CompositePresentation.Installers;
using Ralsalor.CompositePresentation.Models;
using Unity;
using Xunit;

namespace Ralsalor.Tests.P009
{
    public class OidcClientOptionsTests
    {
        /// <summary>
        /// The options as AuthorizationInstaller registers them (the installer also registers the
        /// WPF sign-in dialog, which Mono cannot load), beside the program's own client options
        /// that 038's PresentationInstaller registers.
        /// </summary>
        [Fact]
        public void TheSignInAsksForTheProgramsClient_AndRedirectsToTheBrowsersPort()
        {
            var container = new UnityContainer();
            container.AddNewExtension<PresentationInstaller>();
            var browser = new BrowserWithDynamicPort(null, null, NullLogger<BrowserWithDynamicPort>.Instance);
            container.RegisterInstance<IBrowserWithDynamicPort>(browser);
            container.RegisterType<IOidcClientOptionsWrapper, OidcClientOptionsWrapper>();

            var options = container.Resolve<IOidcClientOptionsWrapper>();

            var program = new ApplicationOidcClientOptions();
            Assert.Equal((program.ClientId, program.Scope), (options.ClientId, options.Scope));
            Assert.Equal($"http://127.0.0.1:{browser.Port}/signin-oidc", options.RedirectUri);
        }
    }
}
