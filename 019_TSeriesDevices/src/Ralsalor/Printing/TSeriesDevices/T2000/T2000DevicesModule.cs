/*
 * Registers the T2000 printer's services, validators, view models and XAML resources with the
 * Prism container when the module loads. Most registrations are transient. The print dialog
 * settings view model and the Unicode character collection factory are singletons. Shared
 * interfaces such as IDeviceManager, the backup types and IDataImportConnector are registered
 * under the T2000 printer code, so other printers' implementations can sit beside them under other
 * keys. Once every registration is in place, ModuleRegisteredEvent is published; OnInitialized
 * does nothing.
 */
using System;
using System.Globalization;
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
using Ralsalor.Core.ViewModels;
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices.Factories;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;
using Ralsalor.Printing.TSeriesDevices.T2000.DataImport;
using Ralsalor.Printing.TSeriesDevices.T2000.Factories;
using Ralsalor.Printing.TSeriesDevices.T2000.Services;
using Ralsalor.Printing.TSeriesDevices.T2000.UsbApi;
using Ralsalor.Printing.TSeriesDevices.T2000.UsbApi.Builders;
using Ralsalor.Printing.TSeriesDevices.T2000.Validators;
using Ralsalor.Printing.TSeriesDevices.T2000.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T2000
{
    public class T2000DevicesModule : IModule
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;

        /// <summary>
        /// Prism supplies both dependencies when it creates the module, and RegisterTypes uses
        /// them.
        /// </summary>
        public T2000DevicesModule(IEventAggregator eventAggregator, IMergeDictionaryRegistry mergeDictionaryRegistry)
        {
            _eventAggregator = eventAggregator;
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The relative pack URI names T2000Devices.xaml inside this assembly; handing it to
            // the registry makes its resources available to the application.
            _mergeDictionaryRegistry.
                AddDictionaryResource(new Uri(@"/Ralsalor.Printing.TSeriesDevices.T2000;component/T2000/View/T2000Devices.xaml", UriKind.Relative));

            // Singleton, so the print dialog settings keep one instance; it is built by hand
            // because the print settings service must be resolved under the key 003 registers
            // it with rather than by default.
            containerRegistry.RegisterSingleton<IT2000PrintDialogPrinterSettingsViewModel>(
                p => new T2000PrintDialogPrinterSettingsViewModel(
                    p.Resolve<IEventAggregator>(),
                    p.Resolve<IPrintSettingsService>(PrinterType.Ralsalor800.ToString())));

            // Register without a key is transient in Prism, so each resolve of these interfaces
            // yields a new instance.
            containerRegistry.Register<IT2000PrinterConnector, T2000PrinterConnector>();
            containerRegistry.Register<IPrinterNativeCommandsService, PrinterNativeCommandsService>();
            containerRegistry.Register<IRalsalorDeviceDetailsBuilder, T2000DeviceDetailsBuilder>();
            containerRegistry.Register<IT2000PrintBundleBuilder, T2000PrintBundleBuilder>();
            containerRegistry.Register<IT2000PrinterConnectorCommandBuilder, T2000PrinterConnectorCommandBuilder>();
            containerRegistry.Register<IT2000PrintingService, T2000PrintingService>();
            containerRegistry.Register<IT2000PrintingCommandsService, T2000PrintingCommandsService>();
            // The key is the printer code formatted with the invariant culture; resolving code
            // must build the same string to get the T2000 implementation.
            containerRegistry.Register<IDeviceManager, DeviceManager>(PrintersCodes.T2000.ToString(CultureInfo.InvariantCulture));
            containerRegistry.Register<IMarkerFormatGroupFactory, MarkerFormatGroupFactory>(FactoryKeys.T2000MarkerFormatGroupFactoryCode);
            containerRegistry.RegisterSingleton<IUnicodeCharacterCollectionFactory, RalsalorT2000UnicodeCharacterCollectionFactory>(FactoryKeys.T2000UnicodeCharacterCollectionFactory);
            // The three IMarkerValidator implementations each get their own FactoryKeys name,
            // which keeps them apart as separate registrations of one interface.
            containerRegistry.Register<IMarkerValidator, T2000TooBigFontForCurrentNumberOfLinesInMarkerValidator>(FactoryKeys.TooBigFontForCurrentNumberOfLinesInMarkerValidator);
            containerRegistry.Register<IMarkerValidator, T2000SymbolSizeValidator>(FactoryKeys.SymbolSizeValidator);
            containerRegistry.Register<IMarkerValidator, T2000FontSizeValidator>(FactoryKeys.FontSizeValidator);
            containerRegistry.Register<IRalsalorBackupManager, T2000BackupManager>(PrintersCodes.T2000.ToString(CultureInfo.InvariantCulture));
            containerRegistry.Register<IRalsalorBackupBuilder, T2000BackupBuilder>(PrintersCodes.T2000.ToString(CultureInfo.InvariantCulture));
            containerRegistry.Register<IDataImportConnector, T2000RalsalorDataImportConnector>(PrintersCodes.T2000.ToString(CultureInfo.InvariantCulture));
            containerRegistry.Register<IT2000RalsalorValidationService, T2000RalsalorValidationService>();
            containerRegistry.Register<IT2000RalsalorSettingsAreaViewModel, T2000RalsalorSettingsAreaViewModel>();
            
            // Published last, so subscribers only react after all T2000 types above can be
            // resolved.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        /// <summary>
        /// Nothing is needed after initialization because all setup happens in RegisterTypes.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
