/*
 * Registers the application's presentation services, wrappers, ribbon view models and printing
 * context in the host Unity container when this extension is added to it. Mappings made with
 * RegisterType give a new instance on each resolve. RegisterSingleton mappings share one instance
 * for the container's lifetime. One factory registration ties two interfaces to a single object,
 * so the order of resolution does not matter.
 */
using System.Security.Cryptography;

using Ralsalor.Business.Service;
using Ralsalor.CompositePresentation.Models;
using Ralsalor.CompositePresentation.RegionAdapters;
using Ralsalor.CompositePresentation.Registry;
using Ralsalor.CompositePresentation.Services;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Models;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.ErrorReporter;
using Ralsalor.Printing.EpsonDevices;
using Ralsalor.Ribbon.Factories;
using Ralsalor.Ribbon.Services;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.NewDocument;

using Prism.Regions;
using Prism.Services.Dialogs;

using Unity;
using Unity.Extension;
using Ralsalor.ProjectExplorerPane.Service;

namespace Ralsalor.CompositePresentation.Installers
{
    public class PresentationInstaller : UnityContainerExtension
    {
        /// <summary>
        /// Unity calls this once, when the extension is added to a container, so every mapping
        /// below exists before anything is resolved from it.
        /// </summary>
        protected override void Initialize()
        {
            Container.RegisterType<IApplicationOidcClientOptions, ApplicationOidcClientOptions>();
            Container.RegisterType<IRegistryReader, RegistryReader>();
            Container.RegisterSingleton<IRalsalorVersionService, RalsalorVersionService>();

            Container.RegisterType<INewDocumentBackstageViewModel, NewDocumentBackstageViewModel>();
            Container.RegisterType<IOpenProjectService, OpenProjectService>();
            Container.RegisterType<ICloseProjectService, CloseProjectService>();
            Container.RegisterSingleton<Ralsalor.Business.Views.IShellViewModel, ShellViewModel>();
            Container.RegisterSingleton<IDialogService, DialogService>();
            Container.RegisterSingleton<IClipboardWrapper, ClipboardWrapper>();
            Container.RegisterSingleton<IInteractionViewModel, InteractionViewModel>();

            Container.RegisterType<IRegionNavigationLogger, RegionNavigationLogger>();
            Container.RegisterSingleton<IRalsalorServerConnectionChecker, RalsalorServerConnectionChecker>();
            // Resolving the connection service returns the singleton checker, so code using either
            // interface shares the same connection state instead of creating a second object.
            Container.RegisterFactory<IRalsalorServerConnectionService>(c => c.Resolve<IRalsalorServerConnectionChecker>());
            Container.RegisterType<IRibbonQuickAccessToolBarViewModel, RibbonQuickAccessToolBarViewModel>();
            Container.RegisterType<IBackstageItemsFactory, BackstageItemsFactory>();

            Container.RegisterType<IRibbonBackstageViewModel, RibbonBackstageViewModel>();
            Container.RegisterType<IMergeDictionaryRegistry, MergeDictionaryRegistry>();
            Container.RegisterType<IApplicationWrapper, ApplicationWrapper>();
            Container.RegisterType<IWebClientWrapper, WebClientWrapper>();

            Container.RegisterType<IDispatcherWrapper, DispatcherWrapper>();
            Container.RegisterSingleton<IDuplicateDocumentService, DuplicateDocumentService>();            
            // EpsonModule refuses to register without it and fills its private container on start.
            Container.RegisterSingleton<IEpsonRenderingContext, EpsonRenderingContext>();
            Container.RegisterType<object, SHA1CryptoServiceProvider>();
        }
    }
}
