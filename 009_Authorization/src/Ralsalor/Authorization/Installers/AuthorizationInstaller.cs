/*
 * Registers the authorization module with the Unity container. It first adds the module's XAML
 * resource dictionary to the merged dictionaries, then maps the authentication, token, domain,
 * device and OIDC services, the loopback browser, and the dialog view and view model. Singletons
 * are shared for the container's lifetime, RegisterType entries give a new instance on each
 * resolve, and factory registrations let several interfaces resolve to one singleton.
 */
using System;
using IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Logging;
using Norbeza.Infrastructure.Authorization.Services;
using Norbeza.Infrastructure.Authorization.Wrappers;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Networking.Wrappers;
using Ralsalor.Authorization.Services;
using Ralsalor.Authorization.ViewModels;
using Ralsalor.Authorization.Views;
using Ralsalor.Authorization.Wrappers;
using Ralsalor.Core;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Unity;
using Unity.Extension;
using Unity.Lifetime;

namespace Ralsalor.Authorization.Installers
{
	public class AuthorizationInstaller : UnityContainerExtension
    {
		private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;
	    private readonly Uri _dictionaryUri = new Uri("/Ralsalor.Authorization;component/Authorization/AuthorizationDictionary.xaml", UriKind.Relative);

		public AuthorizationInstaller(IMergeDictionaryRegistry mergeDictionaryRegistry)
        {
	        _mergeDictionaryRegistry = mergeDictionaryRegistry;
		}

		protected override void Initialize()
		{
			_mergeDictionaryRegistry.AddDictionaryResource(_dictionaryUri);

			Container.RegisterSingleton<IAuthenticationServiceStorage, AuthenticationServiceStorage>();
			Container.RegisterSingleton<AuthenticationService>();
			// Both interfaces resolve through the concrete singleton, so authentication and token
			// storage share one AuthenticationService instance.
			Container.RegisterFactory<IAuthenticationService>(c => c.Resolve<AuthenticationService>());
			Container.RegisterFactory<IStoreTokenService>(c => c.Resolve<AuthenticationService>());
			Container.RegisterSingleton<IRefreshTokenService, RefreshTokenService>();
			Container.RegisterSingleton<IDomainConfigurationService, DomainConfigurationService>();
			Container.RegisterSingleton<IDeviceAuthorizationService, DeviceAuthorizationService>();

			#region Authorization OIDC

			// Registered as a delegate so BrowserWithDynamicPort can create a fresh listener for
			// each sign-in on its fixed port.
			Container.RegisterInstance<Func<int, ILoopbackHttpListener>>(port
				=> New<LoopbackHttpListener>(port));

			Container.RegisterInstance<Func<IHttpClientWrapper>>(()
				=> new HttpClientWrapper());

			Container.RegisterType<IHttpClientService, HttpClientService>();
			Container.RegisterType<IHttpClientWithBearerAuthorization, HttpClientWithBearerAuthorization>();

			Container.RegisterSingleton<BrowserWithDynamicPort>();
			// IBrowser and IBrowserWithDynamicPort share one instance, so the port it picked at
			// construction stays the same for the container's lifetime.
			Container.RegisterFactory<IBrowser>(c => c.Resolve<BrowserWithDynamicPort>());
			Container.RegisterFactory<IBrowserWithDynamicPort>(c => c.Resolve<BrowserWithDynamicPort>());

			Container.RegisterType<IOidcClientOptionsWrapper, OidcClientOptionsWrapper>();
			Container.RegisterType<IDomainConfigurationInfoService, DomainConfigurationInfoService>();
			Container.RegisterSingleton<INativeAuthenticationService, NativeAuthenticationService>();
			Container.RegisterSingleton<IAuthorizationConfigurationProvider, AuthorizationConfigurationProvider>();
			Container.RegisterSingleton<ICompanyAssignService, CompanyAssignService>();
			#endregion
			Container.RegisterSingleton<IAuthenticationViewModel, AuthenticationViewModel>();
			// A new dialog view model per resolve gives each dialog its own Id.
			Container.RegisterType<IAuthenticationDialogViewModel, AuthenticationDialogViewModel>();
			Container.RegisterType<IAuthenticationDialogView, AuthenticationDialogView>();
		}

	    /// <summary>
	    /// Builds the listener with a logger resolved from the container when the delegate is
	    /// called, not at registration.
	    /// </summary>
	    private ILoopbackHttpListener New<T>(int port)
	    {
		    return new LoopbackHttpListener(port, Container.Resolve<ILogger<LoopbackHttpListener>>());
	    }
    }
}
