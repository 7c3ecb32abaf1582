/*
 * Wires the engraving-device feature into a Prism application. At module load, RegisterTypes first
 * hands a XAML style dictionary to the injected registry. It then registers the serial-response
 * factories, connectors, services, view models and renderers with the container. Shared services
 * such as the printing service, response parser and command builder are singletons, while most
 * others are transient and many are keyed by a string name, so a consumer must resolve them with
 * that exact name. OnInitialized is empty, so all setup happens during registration.
 */
using System;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Printing.EngravingDevices.Api;
using Ralsalor.Printing.EngravingDevices.Api.Builders;
using Ralsalor.Printing.EngravingDevices.Factories;
using Ralsalor.Printing.EngravingDevices.Factories.Responses;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Navigator;
using Ralsalor.Printing.EngravingDevices.Print;
using Ralsalor.Printing.EngravingDevices.Services;
using Ralsalor.Printing.EngravingDevices.ViewModel;
using Ralsalor.Printing.EngravingDevices.Wrappers;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.ViewModel;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Registry;

namespace Ralsalor.Printing.EngravingDevices
{
    /// <summary>
    /// Represents the module for the Engraving Machine.
    /// </summary>
    public class EngravingDevicesModule : IModule
    {
        /// <summary>
        /// Registry that receives this module's style dictionary; the container supplies it when
        /// Prism constructs the module.
        /// </summary>
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;

        public EngravingDevicesModule(IMergeDictionaryRegistry mergeDictionaryRegistry)
        {
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
        }

        /// <summary>
        /// Registers the types.
        /// </summary>
        /// <param name="containerRegistry">The container registry.</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Passes a relative component URI for a XAML dictionary compiled into this assembly,
            // and does so before any container registration below.
            _mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Printing.EngravingDevices;component/Styles/MarkingBarDevices.xaml", UriKind.Relative));
            
            // Singleton: every resolution of this interface yields the same notification service
            // instance.
            containerRegistry.RegisterSingleton<IFalconPrinterProcessorNotificationService, FalconPrinterProcessorNotificationService>();
            // Ten response factories share one interface and differ only by name; each name is
            // distinct, so no registration replaces another, and each resolution creates a new
            // transient instance.
            containerRegistry.Register<ISerialResponseFactory, DataResponseFactory>("DataResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, DeviceErrorResponseFactory>("DeviceErrorResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, GrblErrorResponseFactory>("GrblErrorResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, DeviceAlarmResponseFactory>("DeviceAlarmResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, DoorStateResponseFactory>("DoorStateResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, SuccessResponseFactory>("SuccessResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, EmptyResponseFactory>("EmptyResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, SystemMessageResponseFactory>("SystemMessageResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, AdditionalErrorInformationResponseFactory>("AdditionalErrorInformationResponseFactory");
            containerRegistry.Register<ISerialResponseFactory, DeviceIdentityResponseFactory>("DeviceIdentityResponseFactory");
            // Command builder, adapter factory, response parser and printing service are
            // singletons, so one instance of each is shared by every consumer.
            containerRegistry.RegisterSingleton<IFalconConnectorCommandBuilder, FalconConnectorCommandBuilder>();
            // Registers a delegate rather than a type: calling it with a port name builds a new
            // SerialPortWrapper for that port on every call, so a consumer can open a port chosen
            // at run time.
            containerRegistry.RegisterInstance<Func<string, ISerialPortWrapper>>(x => new SerialPortWrapper(x));
            containerRegistry.RegisterSingleton<ISerialPortAdapterFactory, SerialPortAdapterFactory>();
            containerRegistry.RegisterSingleton<IFalconResponseParser, FalconResponseParser>();
            containerRegistry.RegisterSingleton<IFalconPrintingService, FalconPrintingService>();
            // Named singleton: resolving INavigatorConnector with this name returns the same
            // connector every time.
            containerRegistry.RegisterSingleton<INavigatorConnector, FalconNavigatorConnector>("FalconNavigatorConnector");
            containerRegistry.Register<IEditorRibbonTabFactory, EngravingDevicesEditorRibbonTabFactory>("EngravingDevicesEnvironment");
            containerRegistry.Register<IPrintSummaryViewModel, FalconPrintSummaryViewModel>("FalconPrintSummaryViewModel");
            // Two layout strategies share one interface; the name (row or column) decides which
            // one a consumer receives.
            containerRegistry.Register<IMatrixLayoutService, MatrixRowLayoutService>("MatrixRowLayout");
            containerRegistry.Register<IMatrixLayoutService, MatrixColumnLayoutService>("MatrixColumnLayout");
            containerRegistry.Register<IPrintConnector, FalconPrinterPrintConnector>("FalconPrintConnector");
            containerRegistry.Register<IPrintPreviewViewModel, FalconPrinterPrintPreviewViewModel>("FalconPrintPreviewViewModel");
            containerRegistry.Register<IFalconMarkerContentImageService, FalconMarkerContentImageService>();
            // Preview and printout renderers share one interface and are told apart only by their
            // names.
            containerRegistry.Register<IFalconMarkersPageImageRenderer, FalconMarkersPagePreviewImageRenderer>("FalconMarkersPagePreviewImageRenderer");
            containerRegistry.Register<IFalconMarkersPageImageRenderer, FalconMarkersPagePrintoutImageRenderer>("FalconMarkersPagePrintoutImageRenderer");
            containerRegistry.Register<IPrinterProcessor, FalconPrinterProcessor>("FalconPrinterProcessor");
            containerRegistry.Register<IMarkerListComposer, PglMarkersListToPrintComposer>("PglMarkersListToPrintComposer");
            containerRegistry.RegisterSingleton<IFalconNativeCommandService, FalconNativeCommandService>();
            containerRegistry.Register<IFalconIdentityProbe, FalconIdentityProbe>();
            containerRegistry.Register<IPrintSettingsService, PrintSettingsService>("PrintSettingsService");
            // Built by a delegate so the settings service can be resolved by name, because
            // IPrintSettingsService is registered only under "PrintSettingsService" just above;
            // the event aggregator and resolution are not registered in this module.
            containerRegistry.Register<IFalconPrintDialogPrinterSettings>(c => new FalconPrintDialogPrinterSettings(c.Resolve<Prism.Events.IEventAggregator>(), c.Resolve<IPrintSettingsService>("PrintSettingsService"), c.Resolve<Common.Models.IResolution>()));
            // Named delegate registration: the preview and summary view models are resolved by
            // their exact registration names, so renaming either registration above means changing
            // this line as well.
            containerRegistry.Register<IPrinterBackstageViewModel>("FalconPrinterBackstageViewModel", c => new FalconPrinterBackstageViewModel(c.Resolve<Prism.Events.IEventAggregator>(), c.Resolve<IPrintPreviewViewModel>("FalconPrintPreviewViewModel"), c.Resolve<IPrintSummaryViewModel>("FalconPrintSummaryViewModel"), c.Resolve<Database.Core.Services.IDefaultPrinterSettingsManager>()));
            containerRegistry.RegisterSingleton<IBitmapToPixelSpanConverter, BitmapToPixelSpanConverter>();
            containerRegistry.RegisterSingleton<IMovementGenerator, MovementGenerator>();
            // The device manager is named, while the connector and details builder that follow are
            // unnamed transients resolved by interface alone.
            containerRegistry.Register<IDeviceManager, FalconDeviceManager>("FalconDeviceManager");
            containerRegistry.Register<IFalconConnector, FalconConnector>();
            containerRegistry.Register<IFalconDetailsBuilder, FalconDetailsBuilder>();
            containerRegistry.Register<IPrintPreviewZoomViewModel, FalconPrintPreviewZoomViewModel>("FalconPrintPreviewZoomViewModel");
        }

        /// <summary>
        /// Notifies the module that all its types are registered
        /// </summary>
        /// <param name="containerProvider">The container provider.</param>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
