/*
 * Prism module that registers the Zebra series printing components in the container. It first
 * merges this assembly's XAML resource dictionary into the application. It then maps interfaces to
 * implementations: connectors keyed by connection type, and several media command services and
 * printer command builders, each under its own name. Factory lambdas are used where a constructor
 * needs a specific named instance. OnInitialized does nothing.
 */
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Api;
using Ralsalor.Printing.ZebraSeriesDevices.Api.Builders;
using Ralsalor.Printing.ZebraSeriesDevices.Factories;
using Ralsalor.Printing.ZebraSeriesDevices.Model;
using Ralsalor.Printing.ZebraSeriesDevices.Navigator;
using Ralsalor.Printing.ZebraSeriesDevices.Print;
using Ralsalor.Printing.ZebraSeriesDevices.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaPrintCommandServices;
using System;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService;

namespace Ralsalor.Printing.ZebraSeriesDevices
{
    public class ZebraSeriesModule : IModule
    {
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;

        public ZebraSeriesModule(IMergeDictionaryRegistry mergeDictionaryRegistry)
        {
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The pack URI points at Resources.xaml inside this assembly, and the registry merges
            // it into the application resources.
            _mergeDictionaryRegistry.AddDictionaryResource(
                new Uri("pack://application:,,,/Ralsalor.Printing.ZebraSeriesDevices;component/Resources.xaml"));

            // The connector implementations are keyed by connection type, so a connector is
            // resolved by passing Usb or Network as the name.
            containerRegistry.Register<IZebraPrinterConnector, ZebraUsbPrinterConnector>(
                PrinterConnectorTypes.Usb);
            containerRegistry.Register<IZebraPrinterConnector, ZebraNetworkPrinterConnector>(
                PrinterConnectorTypes.Network);

            containerRegistry.Register<IEditorRibbonTabFactory, ZebraSeriesEditorRibbonTabFactory>(
                nameof(ZebraSeriesEditorRibbonTabFactory));

            containerRegistry.Register<IDeviceManager, ZebraDeviceManager>(
                nameof(ZebraDeviceManager));

            containerRegistry.Register<IPrinterNativeCommandsService, PrinterNativeCommandsService>();

            containerRegistry.RegisterNamedConstructor<IZebraPrinterConnector>();

            containerRegistry.Register<IPrinterConnectorCommandBuilder, ZebraPrinterConnectorCommandBuilder>(
                nameof(ZebraPrinterConnectorCommandBuilder));

            containerRegistry.Register<INavigatorConnector, ZebraDeviceNavigatorConnector>(
                nameof(ZebraDeviceNavigatorConnector));

            // Each media command service is a named singleton. PrinterCommandsService and
            // MarkerShiftTooltipFactory take them as an array and choose with SingleOrDefault on
            // IsSupported, so two services claiming the same dimension would throw there.
            containerRegistry.RegisterSingleton<IZebraMediaCommandService, PltMediaCommandService>(
                nameof(PltMediaCommandService));

            containerRegistry.RegisterSingleton<IZebraMediaCommandService, PlnMediaCommandService>(
                nameof(PlnMediaCommandService));

            containerRegistry.RegisterSingleton<IZebraMediaCommandService, SpdMediaCommandService>(
                nameof(SpdMediaCommandService));

            containerRegistry.RegisterSingleton<IZebraMediaCommandService, ContinuousMediaCommandService>(
                nameof(ContinuousMediaCommandService));

            containerRegistry.RegisterSingleton<IZebraMediaCommandService, ItgMediaCommandService>(
                nameof(ItgMediaCommandService));

            containerRegistry.RegisterSingleton<IZebraMediaCommandService, PflMediaCommandService>(
                nameof(PflMediaCommandService));

            containerRegistry.RegisterSingleton<ITemplateBuilder, SegmentedMediaTemplateBuilder>(nameof(SegmentedMediaTemplateBuilder));

            // The settings service is keyed by its full type name, and the lambda below resolves
            // it with the same key, so both must stay in step.
            containerRegistry.Register<IPrintSettingsService, PrintSettingsService>(typeof(PrintSettingsService).FullName);

            // As a singleton, every consumer of the print dialog settings shares one instance,
            // built from the keyed settings service, the event aggregator and the tooltip factory
            // registered at the end.
            containerRegistry.RegisterSingleton<IZebraPrintDialogPrinterSettings>(x => new ZebraPrintDialogPrinterSettings(
                x.Resolve<IPrintSettingsService>(typeof(PrintSettingsService).FullName),
                x.Resolve<Prism.Events.IEventAggregator>(),
                x.Resolve<IMarkerShiftTooltipFactory>()));

            containerRegistry.Register<IPrintConnector, ZebraPrintConnector>(nameof(ZebraPrintConnector));

            containerRegistry.Register<IZebraPrintingTemplateService, ZebraPrintingTemplateService>();

            // PrinterCommandsService is internal to this assembly and is reachable from outside
            // only through this interface mapping.
            containerRegistry.Register<IPrinterCommandsService, PrinterCommandsService>();

            // The Zebra image service is registered by name, and PrinterCommandsService receives
            // all image services as an array and picks the one supporting Zebra and the media
            // dimension.
            containerRegistry.Register<IMarkerContentImageService, MarkerContentImageService>(nameof(MarkerContentImageService));
            // The printer command builders are also registered by name and reach
            // ZebraSeriesPrintingService together as an array.
            containerRegistry.Register<IZebraPrinterCommandBuilder, PltMediaPrinterCommandBuilder>(
                nameof(PltMediaPrinterCommandBuilder));

            containerRegistry.Register<IZebraPrinterCommandBuilder, PlnMediaPrinterCommandBuilder>(
                nameof(PlnMediaPrinterCommandBuilder));

            containerRegistry.Register<IZebraPrinterCommandBuilder, SpdMediaPrinterCommandBuilder>(
                nameof(SpdMediaPrinterCommandBuilder));

            containerRegistry.Register<IZebraPrinterCommandBuilder, ContinuousMediaPrinterCommandBuilder>(
                nameof(ContinuousMediaPrinterCommandBuilder));

            containerRegistry.Register<IZebraPrinterCommandBuilder, ItgMediaPrinterCommandBuilder>(
                nameof(ItgMediaPrinterCommandBuilder));
            
            containerRegistry.Register<IZebraPrinterCommandBuilder, PflMediaPrinterCommandBuilder>(
                nameof(PflMediaPrinterCommandBuilder));

            containerRegistry.Register<IZebraImageComposer, ZebraImageComposer>();

            // A factory lambda is used so the connector command builder can be resolved under the
            // same name it was registered with above.
            containerRegistry.Register<IZebraSeriesPrintingService>(x => new ZebraSeriesPrintingService(
                x.Resolve<IPrinterNativeCommandsService>(),
                x.Resolve<IMediaRepository>(),
                x.Resolve<Func<IZebraPrintDialogPrinterSettings>>(),
                x.Resolve<IPrinterConnectorCommandBuilder>(nameof(ZebraPrinterConnectorCommandBuilder)),
                x.Resolve<IZebraPrintingTemplateService>(),
                x.Resolve<IPrintingTemplateValueRefreshService>(),
                x.Resolve<IZebraPrinterCommandBuilder[]>()
            ));

            // The connector is passed as a Func taking a name, so the builder can ask for the USB
            // or network connector at run time.
            containerRegistry.Register<IZebraDeviceDetailsBuilder>(x => new ZebraDeviceDetailsBuilder(
                x.Resolve<Func<string, IZebraPrinterConnector>>(),
                x.Resolve<IPrinterNativeCommandsService>(),
                x.Resolve<ILoggerFacade>(),
                x.Resolve<ITaskFactoryWrapper>(),
                x.Resolve<IPrinterConnectorCommandBuilder>(nameof(ZebraPrinterConnectorCommandBuilder))));

            // Needed to resolve the print dialog settings singleton, whose factory asks for this
            // interface.
            containerRegistry.Register<IMarkerShiftTooltipFactory, MarkerShiftTooltipFactory>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
