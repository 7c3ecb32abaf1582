/*
 * Plugs the printing feature into a Prism application. RegisterTypes merges the print templates
 * into the application resources, registers the printing services, factories, servers and view
 * models in the container, then publishes ModuleRegisteredEvent. OnInitialized stores the
 * container provider. The ModulesInitializedEvent handler, subscribed in the constructor, later
 * uses that provider to start the background servers. The handler therefore needs OnInitialized to
 * have run before the event is published, and it unsubscribes itself so the start-up happens once.
 */
using log4net;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Factories;
using Ralsalor.Printing.License;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services.MarkingDocumentUpdaters;
using Ralsalor.Printing.ViewModel;
using System;
using System.Reflection;

namespace Ralsalor.Printing
{
    /// <summary>
    /// Prism calls RegisterTypes first and OnInitialized after it, and this module relies on that
    /// order.
    /// </summary>
    public class PrintingModule : IModule
    {
        #region Fields

        /// <summary>
        /// An instance of Aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Merges the print page's templates into the application resources
        /// </summary>
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;

        /// <summary>
        /// An instance of Provider
        /// </summary>
        private IContainerProvider _containerProvider;

        /// <summary>
        /// An instance of SubscriptionToken
        /// </summary>
        private SubscriptionToken _modulesInitializedSubscriptionToken;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs PrintingModule class
        /// </summary>
        /// <param name="eventAggregator">A default event aggregator from prism</param>
        /// <param name="mergeDictionaryRegistry">Merges the module's templates into the application resources</param>
        public PrintingModule(IEventAggregator eventAggregator, IMergeDictionaryRegistry mergeDictionaryRegistry)
        {
            _eventAggregator = eventAggregator;
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
            // The second argument keeps a strong reference to the handler. If GetEvent returns
            // null, the null-conditional leaves the token null.
            _modulesInitializedSubscriptionToken = eventAggregator.GetEvent<ModulesInitializedEvent>()
                ?.Subscribe(OnModulesInitialized, true);
        }
        #endregion

        #region Methods

        /// <summary>
        /// The handler for <see cref="ModulesInitializedEvent" />
        /// </summary>
        private void OnModulesInitialized(bool b)
        {
            // Resolves a plain bool from the container. Only when it is true are the status
            // monitor, print server and bouncer started; the license server below starts either
            // way.
            if (_containerProvider.Resolve<bool>())
            {
                // These servers are registered as singletons further down, so the instance started
                // here is the same one every other consumer resolves.
                _containerProvider.Resolve<IPrinterStatusMonitorServer>().Run(5000);
                _containerProvider.Resolve<IPrintServer>().Run(500, 60000);
                _containerProvider.Resolve<IBouncer>().Bounce();
            }
            _containerProvider.Resolve<ILicenseServer>().Run(150000);

            // Unsubscribing with the stored token keeps this start-up from running again if the
            // event is published later.
            _eventAggregator.GetEvent<ModulesInitializedEvent>()
                .Unsubscribe(_modulesInitializedSubscriptionToken);
            _modulesInitializedSubscriptionToken = null;
        }

        /// <summary>
        /// Registers all shared dependencies and services
        /// </summary>
        /// <param name="containerRegistry">A container registry from prism</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Relative pack URI to a XAML resource inside the Ralsalor.Printing assembly, merged
            // before any type is registered.
            _mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Printing;component/View/PrintBackstageTemplates.xaml", UriKind.Relative));

            // RegisterSingleton shares one instance for the container's lifetime, while Register
            // creates a new instance on each resolution. The choice on each line decides whether
            // consumers share state.
            containerRegistry.RegisterSingleton<Services.IPrinterProcessorNotificationService, Services.PrinterProcessorNotificationService>();
            containerRegistry.Register<Services.IPrintPreviewService, Services.PrintPreviewService>();
            // PrintingGroupFactory is registered twice, under two interfaces with different tags.
            // Both registrations are transient, so each resolution creates a separate instance.
            containerRegistry.Register<IAdditionalBackstageItem, Ralsalor.Printing.Factories.PrintingGroupFactory>(PrintingConstants.FactoryTagMainPieces);
            containerRegistry.Register<IAdditionalBackstageItem, Ralsalor.Printing.Factories.SaveToPrinterGroupFactory>(PrintingConstants.FactoryTagSaveToPrinterPieces);
            containerRegistry.Register<IMainToolsRibbonTabGroupFactory, Ralsalor.Printing.Factories.PrintingGroupFactory>(PrintingConstants.FactoryTagToolsPieces);
            containerRegistry.Register<IGlobalKeyBindingFactory, PrintCommandBindingFactory>(PrintingConstants.FactoryTagPieces);
            containerRegistry.Register<Services.IPrintCommandService, Services.PrintCommandService>();
            containerRegistry.Register<IRelevancyValidator, RelevancyValidator>();
            containerRegistry.Register<Factories.ITcpClientWrapperFactory, Factories.TcpClientWrapperFactory>();
            containerRegistry.RegisterSingleton<Usb.INativeFileAccessWrapper, Usb.NativeFileAccessWrapper>();
            containerRegistry.RegisterSingleton<Usb.IDeviceSearcher, Usb.DeviceSearcher>();

            containerRegistry.RegisterSingleton<Services.IPrintService, Services.PrintService>();
            containerRegistry.Register<Services.IPrintRangeService, Services.PrintRangeService>();

            containerRegistry.RegisterSingleton<Servers.IPrinterStatusMonitorServer, Servers.PrinterStatusMonitorServer>();
            containerRegistry.RegisterSingleton<Servers.IPrintServer, Servers.PrintServer>();

            containerRegistry.RegisterSingleton<Servers.ILicenseServer, Servers.LicenseServer>();

            containerRegistry.Register<Services.IPrintManagementService, Services.PrintManagementService>();
            // The factory runs on every resolution and asks log4net for a logger named after the
            // declaring type of the method currently running.
            containerRegistry.Register<ILog>(e => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

            containerRegistry.Register<Core.Printing.IPrinterConnectorTaskManagerService, Services.PrinterConnectorTaskManagerService>();

            containerRegistry.RegisterSingleton<ISaveToPrinterBackstageViewModel, SaveToPrinterBackstageViewModel>();
            containerRegistry.Register<IPrintersListViewModel, PrintersListViewModel>();
            containerRegistry.RegisterSingleton<IPrintBackstageViewModel, PrintBackstageViewModel>();
            containerRegistry.Register<IPrintPreviewViewModel, PrintPreviewViewModel>(PrintingConstants.ViewModelTagPrintPreview);
            containerRegistry.Register<IPrintSummaryViewModel, ThermoPrintSummaryViewModel>(PrintingConstants.ViewModelTagPrintSummary);
            containerRegistry.Register<IPrinterInfoProvider, PrinterInfoProvider>();
            // The preview and summary view models are resolved by the same tags used at the two
            // lines above, so those tags must stay in step. IDefaultPrinterSettingsManager is not
            // registered in this method and must already be in the container.
            containerRegistry.Register<IPrinterBackstageViewModel>(PrintingConstants.ViewModelTagThermoPriner, e => new ThermoPrinterBackstageViewModel(e.Resolve<IEventAggregator>(), e.Resolve<IPrintPreviewViewModel>(PrintingConstants.ViewModelTagPrintPreview), e.Resolve<IPrintSummaryViewModel>(PrintingConstants.ViewModelTagPrintSummary), e.Resolve<IDefaultPrinterSettingsManager>()));
            containerRegistry.Register<IPrintPreviewZoomViewModel, PrintPreviewZoomViewModel>(PrintingConstants.ViewModelTagZoomSetup);

            // This singleton and the data source reader below are keyed by ThermoPrinterName, so
            // consumers must resolve them by that name.
            containerRegistry.RegisterSingleton<Services.IPrinterProcessor, Services.PrinterProcessor>(PrintingConstants.ThermoPrinterName);
            containerRegistry.RegisterSingleton<Services.MarkingDocumentUpdaters.IMarkingDocumentBuilder, MarkingDocumentBuilder>();
            containerRegistry.RegisterSingleton<IStaticTextCellDataTypeViewModel, Ralsalor.Printing.PropertiesPane.StaticTextCellDataTypeViewModel>();
            containerRegistry.RegisterSingleton<ITextCellDataTypeViewModel, Ralsalor.Printing.PropertiesPane.TextCellDataTypeViewModel>();
            containerRegistry.RegisterSingleton<IComponentDataSourceReader, ComponentTextDataSourceReader>(PrintingConstants.ThermoPrinterName);

            // Published only after every registration above has been made.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        /// <summary>
        /// Underlying calls of the current module after <see cref="IModule.RegisterTypes"/>
        /// </summary>
        /// <param name="containerProvider">An up to date provider</param>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Read by OnModulesInitialized to resolve the servers; the field stays null until this
            // runs.
            _containerProvider = containerProvider;
        }
        #endregion
    }
}
