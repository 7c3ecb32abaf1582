/*
 * Registers the MK series printing module's services with a Prism container and adds its navigator
 * resource dictionary. The constructor only stores the merge dictionary registry and the event
 * aggregator. RegisterTypes then uses both: it adds the XAML dictionary first, registers dozens of
 * implementations (most of them named by media type strings so that callers can pick one per media
 * kind), and finally publishes ModuleRegisteredEvent. OnInitialized does nothing, so all of the
 * module's work happens during type registration.
 */
using Ralsalor.Core.Constants;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Printing.MkSeriesDevices.Api;
using Ralsalor.Printing.MkSeriesDevices.Api.Builders;
using Ralsalor.Printing.MkSeriesDevices.Factories;
using Ralsalor.Printing.MkSeriesDevices.Navigator;
using Ralsalor.Printing.MkSeriesDevices.Services;
using Ralsalor.Printing.MkSeriesDevices.Services.MediaChangePrimers;
using Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices;
using Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices;
using System;
using System.Windows;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Services.MediaChangeServices;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Print;
using Ralsalor.Printing.Services;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using IPrintSettingsService = Ralsalor.Printing.Services.IPrintSettingsService;

namespace Ralsalor.Printing.MkSeriesDevices
{
    /// <summary>Represents the MKS9 devices module.</summary>
    public class MkDeviceModule : IModule
    {
        ///<summary>The merge dictionary registry</summary>
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;
        ///<summary>The event aggregator</summary>
        private readonly IEventAggregator _eventAggregator;
        
        ///<summary>Initializes the device module.</summary>
        /// <param name="mergeDictionaryRegistry">The merge dictionary registry.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        public MkDeviceModule(IMergeDictionaryRegistry mergeDictionaryRegistry, IEventAggregator eventAggregator)
        {
            // Kept for RegisterTypes, which adds the Skeleton view dictionary through it before
            // any type is registered.
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
            // Kept so that RegisterTypes can publish ModuleRegisteredEvent once every registration
            // below has run.
            _eventAggregator = eventAggregator;
        }

        /// <summary>Registers the types.</summary>
        /// <param name="containerRegistry">The container registry.</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The relative pack URI points at Navigator/Views/Skeleton.xaml inside this module's
            // own assembly, so the dictionary resolves only while that assembly is loaded.
            _mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Printing.MkSeriesDevices;component/Navigator/Views/Skeleton.xaml", UriKind.Relative));
            // Named with nameof, so the key is the literal string "MkDeviceModule"; a lookup by
            // any other name will not find this device manager.
            containerRegistry.Register<Core.Services.IDeviceManager, Services.MkDeviceManager>($"{nameof(MkDeviceModule)}");
            containerRegistry.Register<IMkSeriesPrintingService, MkSeriesPrintingService>();
            containerRegistry.Register<IMkDeviceDetailsBuilder, MkDeviceDetailsBuilder>();
            // The device manager finds network printers behind the CAB/THERMOMARK print queues.
            containerRegistry.Register<IPrintServerWrapper, PrintServerWrapper>();
            containerRegistry.Register<IPrinterNativeCommandsService, PrinterNativeCommandsService>();
            // The two connectors share one interface and differ only by their driver-constant
            // keys, so a caller chooses network or USB by passing the matching MkConstants.Driver
            // name.
            containerRegistry.Register<IMkPrinterConnector, MkNetworkPrinterConnector>($"{MkConstants.Driver.Network}");
            containerRegistry.Register<IMkPrinterConnector, MkUsbPrinterConnector>($"{MkConstants.Driver.Usb}");
            // Comes after both named IMkPrinterConnector registrations for the same interface.
            containerRegistry.RegisterNamedConstructor<IMkPrinterConnector>();
            containerRegistry.Register<IPrinterCommandsService, PrinterCommandsService>();
            containerRegistry.Register<IMkPrintingTemplateService, MkPrintingTemplateService>();
            // This key and the one on the next line reuse the media type names PCT and Ladder, so
            // a content image service is chosen by the same string used for the media's other
            // services.
            containerRegistry.Register<GridReliant.Thermo.Services.IMarkerContentImageService, MarkerContentImageService>($"{MediaType.PCT}");
            containerRegistry.Register<GridReliant.Thermo.Services.IMarkerContentImageService, LadderMarkerContentImageService>($"{MediaType.Ladder}");
            // Two nameof values are concatenated, so the key is
            // "MkSeriesDevicesMkSeriesEditorRibbonTabFactory" with no separator, unlike the
            // hyphenated key on the next line.
            containerRegistry.Register<IEditorRibbonTabFactory, MkSeriesEditorRibbonTabFactory>($"{nameof(MkSeriesDevices)}{nameof(MkSeriesEditorRibbonTabFactory)}");
            // The key is "MkSeriesDevices-MkDeviceNavigatorConnector". As a singleton, one
            // connector instance is shared by every resolve from this container.
            containerRegistry.RegisterSingleton<INavigatorConnector, MkDeviceNavigatorConnector>($"{nameof(MkSeriesDevices)}-{nameof(MkDeviceNavigatorConnector)}");
            containerRegistry.RegisterSingleton<IMediaCommandService, ContinuousMediaCommandService>($"{MediaType.Continuous}");
            containerRegistry.RegisterSingleton<IMediaCommandService, EplEpfMediaCommandService>($"{MediaType.EplEpf}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PpqMediaCommandService>($"{MediaType.Ppq}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PltMediaCommandService>($"{MediaType.Plt}");
            containerRegistry.RegisterSingleton<ITemplateBuilder, LadderMediaTemplateBuilder>($"{MediaType.Ladder}");
            containerRegistry.RegisterSingleton<ITemplateBuilder, PctMediaTemplateBuilder>($"{MediaType.PCT}");
            containerRegistry.RegisterSingleton<ITemplateBuilder, PltfMediaTemplateBuilder>($"{MediaType.Pltf}");
            containerRegistry.RegisterSingleton<ITemplateBuilder, SegmentedMediaTemplateBuilder>($"{MediaType.Segmented}");
            containerRegistry.RegisterSingleton<ITemplateBuilder, SkeletonPpqMediaTemplateBuilder>($"{MediaType.Skeleton}");
            containerRegistry.RegisterSingleton<IMkDeviceMarkerTemplateGenerator, MkDeviceMarkerTemplateGenerator>();
            // Four Ladder command services coexist by adding a prefix to the media name. For
            // example, "M_" plus the Ladder name selects this one, while "WM_", "CM_SINGLE_" and
            // "CM_GROUP_" select the next three.
            containerRegistry.RegisterSingleton<IMediaCommandService, LadderMediaCommandService>($"M_{MediaType.Ladder}");
            containerRegistry.RegisterSingleton<IMediaCommandService, WmLadderMediaCommandService>($"WM_{MediaType.Ladder}");
            containerRegistry.RegisterSingleton<IMediaCommandService, CmSingleMediaCommandService>($"CM_SINGLE_{MediaType.Ladder}");
            containerRegistry.RegisterSingleton<IMediaCommandService, CmGroupMediaCommandService>($"CM_GROUP_{MediaType.Ladder}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PlnMediaCommandService>($"{MediaType.Pln}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PctMediaCommandService>($"{MediaType.PCT}");
            containerRegistry.RegisterSingleton<IMediaCommandService, DekMediaCommandService>($"{MediaType.Dek}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PpqHorizontalMediaCommandService>($"{MediaType.PpqHorizontal}");
            // Uses ToString() where the neighbouring lines use interpolation, which gives the same
            // key string as $"{MediaType.Ppx}".
            containerRegistry.RegisterSingleton<IMediaCommandService, PpxMediaCommandService>(MediaType.Ppx.ToString());
            containerRegistry.RegisterSingleton<IMediaCommandService, PltfMediaCommandService>($"{MediaType.Pltf}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PltfColumnMediaCommandService>($"{MediaType.PltfColumn}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PptMediaCommandService>($"{MediaType.Ppt}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PpdMediaCommandService>($"{MediaType.Ppd}");
            containerRegistry.RegisterSingleton<IMediaCommandService, PplMediaCommandService>($"{MediaType.Ppl}");
            containerRegistry.Register<IPrintConnector, MkPrintConnector>($"{MediaType.MK9}");
            containerRegistry.Register<IPrintSettingsService, PrintSettingsService>($"{MediaType.MK9}");
            // The lambda runs when the settings are first resolved. It asks for the MK9-named
            // IPrintSettingsService, not an unnamed one, and also needs the
            // IMarkerShiftTooltipFactory registered at the end of this method. The resulting
            // object is then shared as a singleton.
            containerRegistry.RegisterSingleton<IMkPrintDialogPrinterSettings>(x => new MkPrintDialogPrinterSettings(x.Resolve<IEventAggregator>(), x.Resolve<IPrintSettingsService>($"{MediaType.MK9}"), x.Resolve<IMarkerShiftTooltipFactory>()));
            containerRegistry.Register<IPrintingTemplateValueRefreshService, PrintingTemplateValueRefreshService>();
            containerRegistry.Register<IMkPrinterConnectorCommandBuilder, MkPrinterConnectorCommandBuilder>();
            // The key is three media names joined by single spaces, so only that exact combined
            // string finds this service. Resolving by the Ladder name alone returns the
            // LadderMediaPrintCommandService on the next line instead.
            containerRegistry.Register<IMediaPrintCommandService, MediaPrintCommandService>($"{MediaType.Ladder} {MediaType.PCT} {MediaType.Pln}");
            containerRegistry.Register<IMediaPrintCommandService, LadderMediaPrintCommandService>($"{MediaType.Ladder}");
            containerRegistry.Register<IMediaPrintCommandService, WmLadderMediaPrintCommandService>($"{MediaType.WmLadder}");
            containerRegistry.Register<IMediaPrintCommandService, CmMediaPrintCommandService>($"{MediaType.CmSingle} {MediaType.CmGroup}");
            containerRegistry.Register<IMediaPrintCommandService, PltfColumnMediaPrintCommandService>($"{MediaType.PltfColumn}");
            containerRegistry.Register<IPrinterCommandBuilder, PrinterCommandBuilder>($"{MediaType.Ladder} {MediaType.PCT} {MediaType.Pln}");
            containerRegistry.Register<IPrinterCommandBuilder, LadderPrinterCommandBuilder>($"{MediaType.Ladder}");
            containerRegistry.Register<IPrinterCommandBuilder, WmLadderPrinterCommandBuilder>($"{MediaType.WmLadder}");
            containerRegistry.Register<IPrinterCommandBuilder, CmPrinterCommandBuilder>($"{MediaType.CmSingle} {MediaType.CmGroup}");
            containerRegistry.Register<IPrinterCommandBuilder, PltfColumnPrinterCommandBuilder>($"{MediaType.PltfColumn}");
            // The only media change service registered here, keyed by the GrialsColoredDietMedia
            // name.
            containerRegistry.Register<IMediaChangeService, GridMediaChangeService>(MediaType.GrialsColoredDietMedia.ToString());
            containerRegistry.Register<IMissingFrameRepairer, MissingFrameRepairer>();
            containerRegistry.Register<IDefaultTemplateAdjustmentService, DefaultTemplateAdjustmentService>();
            containerRegistry.Register<IMediaChanger, CommonMediaChanger>($"{MediaType.Continuous} {MediaType.EplEpf}");
            containerRegistry.Register<IMediaChanger, LadderMediaChanger>($"{MediaType.Ladder}");
            containerRegistry.Register<IMediaChanger, WmLadderMediaChanger>($"{MediaType.WmLadder}");
            containerRegistry.Register<IMediaChanger, PctMediaChanger>($"{MediaType.PCT}");
            containerRegistry.Register<IMediaChanger, SegmentedMediaChanger>($"{MediaType.Segmented}");
            containerRegistry.Register<IMediaChanger, SkeletonPpqMediaChanger>($"{MediaType.Skeleton}");
            // The keys match the changers above one for one, so the same string resolves both
            // halves of a media change.
            containerRegistry.Register<IMediaChangePrimer, CommonMediaChangePrimer>($"{MediaType.Continuous} {MediaType.EplEpf}");
            containerRegistry.Register<IMediaChangePrimer, LadderMediaChangePrimer>($"{MediaType.Ladder}");
            containerRegistry.Register<IMediaChangePrimer, WmLadderMediaChangePrimer>($"{MediaType.WmLadder}");
            containerRegistry.Register<IMediaChangePrimer, PctMediaChangePrimer>($"{MediaType.PCT}");
            containerRegistry.Register<IMediaChangePrimer, SegmentedMediaChangePrimer>($"{MediaType.Segmented}");
            containerRegistry.Register<IMediaChangePrimer, SkeletonPpqMediaChangePrimer>($"{MediaType.Skeleton}");
            containerRegistry.Register<IAdvancedComponentsRotateService, LadderComponentsRotateService>();
            containerRegistry.Register<IMarkerShiftTooltipFactory, MarkerShiftTooltipFactory>();
            // Publishes the module registered event.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        /// <summary>Called when the module has been initialized.</summary>
        /// <param name="containerProvider"></param>
        public void OnInitialized(IContainerProvider containerProvider)
        { }
    }
}
