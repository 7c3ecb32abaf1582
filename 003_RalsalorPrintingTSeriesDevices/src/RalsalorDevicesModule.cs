/*
 * Wires the T-series printer support into a Prism container: it adds a resource dictionary URI to
 * the merge-dictionary registry, then maps service interfaces to implementations. Some mappings
 * are singletons shared for the container's lifetime, others are transient, and many carry string
 * keys so several implementations of one interface can coexist and be picked by name. After every
 * mapping it publishes ModuleRegisteredEvent through the injected aggregator. OnInitialized is
 * empty, so nothing happens once the container is built.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices.DataImport;
using Ralsalor.Printing.TSeriesDevices.Factories;
using Ralsalor.Printing.TSeriesDevices.Navigator;
using Ralsalor.Printing.TSeriesDevices.Navigator.Calculators;
using Ralsalor.Printing.TSeriesDevices.Print;
using Ralsalor.Printing.TSeriesDevices.PropertiesPane;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;
using Ralsalor.Printing.TSeriesDevices.Validators;
using IUnicodeSymbolConverter = Ralsalor.Printers.TSeries.Services.IUnicodeSymbolConverter;

namespace Ralsalor.Printing.TSeriesDevices
{
    public class RalsalorDevicesModule : IModule
    {
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Prism resolves both dependencies when it creates the module, which happens before
        /// RegisterTypes is called.
        /// </summary>
        public RalsalorDevicesModule(IMergeDictionaryRegistry mergeDictionaryRegistry, IEventAggregator eventAggregator)
        {
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
            _eventAggregator = eventAggregator;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The resource URI is added before any type is mapped; new Uri throws
            // UriFormatException if TemplateUri is not a well-formed absolute URI.
            _mergeDictionaryRegistry.AddDictionaryResource(new System.Uri(RalsalorDevicesConstants.TemplateUri));

            containerRegistry.RegisterSingleton<ISizesCalculator, SizesCalculator>();
            // IUnicodeSymbolConverter is the alias for the Printers.TSeries interface, not a
            // Printing one, so consumers must depend on that namespace's type.
            containerRegistry.RegisterSingleton<IUnicodeSymbolConverter, RalsalorUnicodeSymbolConverter>();
            // A named singleton: resolving IUnicodeCharacterCollectionFactory without this exact
            // key will not return it.
            containerRegistry.RegisterSingleton<IUnicodeCharacterCollectionFactory, RalsalorT800UnicodeCharacterCollectionFactory>("RalsalorT800UnicodeCharacterCollectionFactory");
            // Plain Register is transient, so each resolve builds a new
            // MarkingDocumentSettingsGroupService.
            containerRegistry.Register<IMarkingDocumentSettingsGroupService, MarkingDocumentSettingsGroupService>();
            containerRegistry.RegisterSingleton<IFramePointsCalculator, FramePointsCalculator>();

            // All six validators share IMarkerValidator and are told apart only by their
            // ValidatorKey constants; being transient, each resolve gets a fresh validator.
            containerRegistry.Register<IMarkerValidator, FontWidthValidator>(FontWidthValidator.ValidatorKey);
            containerRegistry.Register<IMarkerValidator, MinLengthValidator>(MinLengthValidator.ValidatorKey);
            containerRegistry.Register<IMarkerValidator, ExpansionMarginValidator>(ExpansionMarginValidator.ValidatorKey);
            containerRegistry.Register<IMarkerValidator, UnsupportedCharValidator>(UnsupportedCharValidator.ValidatorKey);
            containerRegistry.Register<IMarkerValidator, TooLongLineValidator>(TooLongLineValidator.ValidatorKey);
            containerRegistry.Register<IMarkerValidator, UnsupportedSpacingValidation>(UnsupportedSpacingValidation.ValidatorKey);

            // The key is the enum member's name, so a lookup must pass
            // PrinterType.Ralsalor800.ToString(), which gives "Ralsalor800".
            containerRegistry.Register<IPrintSettingsService, PrintSettingsService>(PrinterType.Ralsalor800.ToString());

            containerRegistry.Register<IEditorRibbonTabFactory, TSeriesEditorRibbonTabFactory>(TSeriesMarkerConstants.TSeriesEditorRibbonTabFactory);

            containerRegistry.Register<IMarkersDimensionsGroupFactory, MarkersDimensionsGroupFactory>();
            containerRegistry.Register<IImportedMarkersFactory, ImportedMarkersFactory>();

            containerRegistry.Register<IMarkerComponentAction, RalsalorTextBoxRefreshAction>(RalsalorDevicesConstants.AvailableMarkerActions.RalsalorTextBoxRefresh);

            containerRegistry.Register<IPrintConnector, RalsalorPrintConnector>(PrintConnectorConstants.RalsalorPrintConnector);

            containerRegistry.Register<IWinsignRtfParser, WinsignRtfParser>();
            containerRegistry.Register<IWinsignDataConverter, WinsignDataConverter>();

            containerRegistry.Register<IRalsalorBackupChecksumCalculator, RalsalorBackupChecksumCalculator>();

            // Both connectors are keyed singletons, so every resolve with the same key shares one
            // instance and any state it holds.
            containerRegistry.RegisterSingleton<INavigatorConnector, RalsalorNavigatorConnector>(RalsalorNavigatorConnector.ConnectorKey);
            containerRegistry.RegisterSingleton<IPropertiesPaneConnector, RalsalorPropertiesPaneConnector>(RalsalorPropertiesPaneConnector.ConnectorKey);

            containerRegistry.Register<IRalsalorBackupService, RalsalorBackupService>();
            containerRegistry.Register<IRalsalorBackupReader, RalsalorBackupReader>();

            containerRegistry.RegisterSingleton<IDefaultDocumentSettingsService, DefaultDocumentSettingsService>();

            // Published only after every mapping, so subscribers reacting to the event can resolve
            // any of the types above.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        /// <summary>
        /// All setup is done in RegisterTypes; there is no work after initialization.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider) { }
    }
}
