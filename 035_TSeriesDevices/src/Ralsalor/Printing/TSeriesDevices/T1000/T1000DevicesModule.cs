/*
 * Registers the T1000 printer's services, builders, marker validators, backup components, data
 * import connector and view models with the Prism container, and adds the T1000 XAML template
 * dictionary to the application's merged resources. Prism calls RegisterTypes while loading the
 * module, and all of the work happens there. Several interfaces (IMarkerValidator,
 * IRalsalorBackupManager, IRalsalorBackupBuilder) get more than one implementation, each under its
 * own name, mostly the implementation's class name, so they sit side by side instead of replacing
 * each other. Once everything is registered, the module publishes ModuleRegisteredEvent.
 */
using System;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Core;
using Ralsalor.Core.DataImport;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices.Factories;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;
using Ralsalor.Printing.TSeriesDevices.T1000.DataImport;
using Ralsalor.Printing.TSeriesDevices.T1000.Factories;
using Ralsalor.Printing.TSeriesDevices.T1000.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.UsbApi;
using Ralsalor.Printing.TSeriesDevices.T1000.UsbApi.Builders;
using Ralsalor.Printing.TSeriesDevices.T1000.Validators;
using Ralsalor.Printing.TSeriesDevices.T1000.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T1000
{
    /// <summary>
    /// Prism module for the T1000 device; it holds no state beyond the two injected services.
    /// </summary>
    public class T1000DevicesModule : IModule
    {
        /// <summary>
        /// Used only to publish ModuleRegisteredEvent at the end of RegisterTypes.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Receives the template dictionary URI so the T1000 data templates join the application's
        /// resources.
        /// </summary>
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;

        public T1000DevicesModule(IEventAggregator eventAggregator, IMergeDictionaryRegistry mergeDictionaryRegistry)
        {
            _eventAggregator = eventAggregator;
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The relative pack URI names both the assembly and the XAML path, so renaming either
            // one means this string must change to match.
            _mergeDictionaryRegistry.AddDictionaryResource(new Uri(@"/Ralsalor.Printing.TSeriesDevices.T1000;component/T1000/Templates/T1000Templates.xaml", UriKind.Relative));

            // Singleton so the print dialog keeps one settings instance; the named
            // IPrintSettingsService resolution picks the settings service the T-series module
            // registers under its printer type name.
            containerRegistry.RegisterSingleton<IT1000PrintDialogPrinterSettingsViewModel>(provider =>
                new T1000PrintDialogPrinterSettingsViewModel(provider.Resolve<IEventAggregator>(), provider.Resolve<IPrintSettingsService>(PrinterType.Ralsalor800.ToString())));

            // Plain Register calls are transient in Prism, so each resolve creates a new instance
            // and nothing is shared between consumers.
            containerRegistry.Register<IT1000PrinterConnector, T1000PrinterConnector>();
            containerRegistry.Register<IPrinterNativeCommandsService, PrinterNativeCommandsService>();
            containerRegistry.Register<IRalsalorDeviceDetailsBuilder, RalsalorDeviceDetailsBuilder>();
            containerRegistry.Register<IT1000PrintBundleBuilder, T1000PrintBundleBuilder>();
            containerRegistry.Register<IT1000PrinterConnectorCommandBuilder, T1000PrinterConnectorCommandBuilder>();
            containerRegistry.Register<IT1000PrintingService, T1000PrintingService>();
            containerRegistry.Register<IT1000PrintingCommandsService, T1000PrintingCommandsService>();
            // A named registration is resolved only by the name "T1000DeviceManager"; it does not
            // act as the unnamed IDeviceManager.
            containerRegistry.Register<IDeviceManager, DeviceManager>("T1000DeviceManager");

            containerRegistry.Register<IMarkerFormatGroupFactory, MarkerFormatGroupFactory>("T1000MarkerFormatGroupFactory");
            // Singleton, so one factory instance is shared by every resolve under this name.
            containerRegistry.RegisterSingleton<IUnicodeCharacterCollectionFactory, RalsalorT1000UnicodeCharacterCollectionFactory>(nameof(RalsalorT1000UnicodeCharacterCollectionFactory));

            // The validators, including the two T800 ones, are named by class so they can coexist;
            // each decides through its own CanBeUsed which printer id it applies to.
            containerRegistry.Register<IMarkerValidator, T1000TooBigFontForCurrentNumberOfLinesInMarkerValidator>(nameof(T1000TooBigFontForCurrentNumberOfLinesInMarkerValidator));
            containerRegistry.Register<IMarkerValidator, T800UnsupportedSymbolValidator>(nameof(T800UnsupportedSymbolValidator));
            containerRegistry.Register<IMarkerValidator, T1000UnsupportedSymbolValidator>(nameof(T1000UnsupportedSymbolValidator));
            containerRegistry.Register<IMarkerValidator, T800SymbolSizeValidator>(nameof(T800SymbolSizeValidator));
            containerRegistry.Register<IMarkerValidator, T1000SymbolSizeValidator>(nameof(T1000SymbolSizeValidator));
            containerRegistry.Register<IMarkerValidator, T1000FontSizeValidator>(nameof(T1000FontSizeValidator));

            // The standard and extended backup managers stay distinct through their class-name
            // keys, and so do the two builders below.
            containerRegistry.Register<IRalsalorBackupManager, T1000BackupManager>(nameof(T1000BackupManager));
            containerRegistry.Register<IRalsalorBackupManager, T1000ExtendedBackupManager>(nameof(T1000ExtendedBackupManager));


            // Registered without a name, unlike the other backup types here.
            containerRegistry.Register<IRalsalorBackupTwoByteCodeConverter, RalsalorBackupTwoByteCodeConverter>();
            containerRegistry.Register<IRalsalorBackupBuilder, T1000BackupBuilder>(nameof(T1000BackupBuilder));
            containerRegistry.Register<IRalsalorBackupBuilder, T1000ExtendedBackupBuilder>(nameof(T1000ExtendedBackupBuilder));

            containerRegistry.Register<IDataImportConnector, T1000RalsalorDataImportConnector>(nameof(T1000RalsalorDataImportConnector));
            containerRegistry.Register<IT1000RalsalorValidationService, T1000RalsalorValidationService>();
            containerRegistry.Register<IT1000RalsalorSettingsAreaViewModel, T1000RalsalorSettingsAreaViewModel>();

            // Published last, so any subscriber that reacts to it can already resolve every type
            // registered above.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }


        /// <summary>
        /// Left empty; this module needs no work after the container is built.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
