/*
 * Prism module that wires the Epson printing feature into the container. RegisterTypes first
 * insists that the host has already registered an IEpsonRenderingContext. It then merges the
 * assembly's icon dictionary, registers the Epson services, view models and dialogs, and publishes
 * ModuleRegisteredEvent last. Prism later calls OnInitialized, which resolves that same rendering
 * context and hands it the rendering info service. Most registrations carry a name so that several
 * implementations of one interface can live side by side.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Common.Services;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.EpsonDevices.Factories;
using Ralsalor.Printing.EpsonDevices.Models;
using Ralsalor.Printing.EpsonDevices.Navigator;
using Ralsalor.Printing.EpsonDevices.Print;
using Ralsalor.Printing.EpsonDevices.Services;
using Ralsalor.Printing.EpsonDevices.ViewModel;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.ViewModel;
using System;

namespace Ralsalor.Printing.EpsonDevices
{
    public class EpsonModule : IModule
    {
        private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Both dependencies come from the container when Prism builds the module, and they are
        /// used only while RegisterTypes runs.
        /// </summary>
        public EpsonModule(IEventAggregator eventAggregator, IMergeDictionaryRegistry mergeDictionaryRegistry)
        {
            _eventAggregator = eventAggregator;
            _mergeDictionaryRegistry = mergeDictionaryRegistry;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // OnInitialized resolves this interface, so a missing registration fails early with an
            // ArgumentException here rather than later at resolve time; the host must register it
            // before this module loads.
            if (!containerRegistry.IsRegistered<IEpsonRenderingContext>())
            {
                throw new ArgumentException($"Epson module {nameof(IEpsonRenderingContext)} is not registered");
            }

            // Merges this assembly's templates into the application so the print page finds them by
            // the keys the Epson view models name.
            _mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Printing.EpsonDevices;component/Resources/Icons.xaml", UriKind.Relative));

            containerRegistry.RegisterSingleton<INavigatorConnector, EpsonPrinterNavigatorConnector>(nameof(EpsonPrinterNavigatorConnector));
            containerRegistry.Register<IEditorRibbonTabFactory, EpsonPrinterEditorRibbonTabFactory>(nameof(EpsonPrinterEditorRibbonTabFactory));
            
            // Two implementations of IMatrixLayoutService are told apart only by their names; the
            // two marker image services below follow the same pattern.
            containerRegistry.Register<IMatrixLayoutService, MatrixRowLayoutService>(nameof(MatrixRowLayoutService));
            containerRegistry.Register<IMatrixLayoutService, MatrixColumnLayoutService>(nameof(MatrixColumnLayoutService));
            containerRegistry.Register<IEpsonMarkerContentImageService, EpsonMarkerContentImageService>(nameof(EpsonMarkerContentImageService));
            containerRegistry.Register<IEpsonMarkerContentImageService, EpsonMarkerContentPreviewImageService>(nameof(EpsonMarkerContentPreviewImageService));
            containerRegistry.Register<IPrintConnector, EpsonPrinterPrintConnector>(nameof(EpsonPrinterPrintConnector));
            containerRegistry.Register<IDeviceManager, EpsonPrinterManager>(nameof(EpsonPrinterManager));
            containerRegistry.RegisterSingleton<INavigatorConnector, EpsonPrinterNavigatorConnector>(nameof(EpsonPrinterNavigatorConnector));
            containerRegistry.Register<IPrintPreviewViewModel, EpsonPrinterPrintPreviewViewModel>(nameof(EpsonPrinterPrintPreviewViewModel));
            containerRegistry.Register<IPrintSummaryViewModel, EpsonPrintSummaryViewModel>(nameof(EpsonPrintSummaryViewModel));
            // Registrations without a name are the defaults for their interface and are what a
            // plain resolve by type returns, which the factory below relies on for
            // IEpsonPrintingService.
            containerRegistry.Register<IEpsonPrintingService, EpsonPrintingService>();
            containerRegistry.Register<IEpsonDocumentService, EpsonDocumentService>();
            containerRegistry.Register<IEpsonMarkersPrintDocumentRenderer, EpsonMarkersPrintDocumentRenderer>();
            containerRegistry.Register<IPrinterProcessor, EpsonPrinterProcessor>(nameof(EpsonPrinterProcessor));
            containerRegistry.RegisterSingleton<IEpsonHotFolderService, EpsonHotFolderService>();
            // Built with a factory so that the preview and summary view models passed in are
            // picked explicitly by name, rather than left to whatever a resolve by type would
            // give.
            containerRegistry.Register<IPrinterBackstageViewModel>(nameof(EpsonPrinterBackstageViewModel), p =>
                new EpsonPrinterBackstageViewModel(
                    p.Resolve<IEventAggregator>(),
                    p.Resolve<ITaskFactoryWrapper>(),
                    p.Resolve<IPrintPreviewViewModel>(nameof(EpsonPrinterPrintPreviewViewModel)),
                    p.Resolve<IEpsonPrintingService>(),
                    p.Resolve<IPrintSummaryViewModel>(nameof(EpsonPrintSummaryViewModel))));
            containerRegistry.Register<IPrintPreviewZoomViewModel, EpsonPrintPreviewZoomViewModel>(nameof(EpsonPrintPreviewZoomViewModel));
            // Registered under the full type name: the engraving module registers its own
            // PrintSettingsService under the short name later and would replace this one.
            containerRegistry.Register<IPrintSettingsService, PrintSettingsService>(typeof(PrintSettingsService).FullName);
            // Built by hand so the settings service passed in is the one registered above.
            containerRegistry.Register<IEpsonPrintDialogPrinterSettings>(p =>
                new EpsonPrintDialogPrinterSettings(
                    p.Resolve<IEventAggregator>(),
                    p.Resolve<IPrintSettingsService>(typeof(PrintSettingsService).FullName)));
            containerRegistry.Register<IEpsonPrintPreviewImageRenderer, EpsonPrintPreviewImageRenderer>();
            containerRegistry.Register<IMarkerListComposer, MarkersMatrixToPrintComposer>(nameof(MarkersMatrixToPrintComposer));
            containerRegistry.Register<IEpsonPrintSettingsService, EpsonPrintSettingsService>();
            containerRegistry.Register<IPrinterPropertiesDialogViewModel, PrinterPropertiesDialogViewModel>();
            containerRegistry.Register<View.IPrinterPropertiesDialog, View.PrinterPropertiesDialog>();
            // Published only after every registration above has been made, so subscribers that
            // react to it can already resolve this module's types.
            _eventAggregator.GetEvent<Core.Events.ModuleRegisteredEvent>().Publish();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Runs after registration, so the context checked in RegisterTypes resolves here; its
            // RegisterDependencies receives the rendering info service.
            var renderingContext = containerProvider.Resolve<IEpsonRenderingContext>();
            var renderingInfoService = containerProvider.Resolve<IRenderingInfoService>();

            renderingContext.RegisterDependencies(renderingInfoService);
        }
    }
}
