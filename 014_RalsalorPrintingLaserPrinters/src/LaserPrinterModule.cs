/*
 * Registers the laser printer module's views, services, view models and factories with the Prism
 * container so the rest of the application can resolve the laser-specific implementation of each
 * shared interface. Most registrations carry a key (device type, print plan, connector code or
 * composer code) that selects this implementation among others for the same interface.
 * RegisterTypes first merges the module's XAML resource dictionary, then registers the types, and
 * finally publishes ModuleRegisteredEvent. OnInitialized does no work, so all setup happens during
 * registration.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Common.Models;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Factories;
using Ralsalor.Printing.LaserPrinters.Factories;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.LaserPrinters.Model.Pallete;
using Ralsalor.Printing.LaserPrinters.Navigator;
using Ralsalor.Printing.LaserPrinters.Print;
using Ralsalor.Printing.LaserPrinters.Services;
using Ralsalor.Printing.LaserPrinters.ViewModel;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.ViewModel;
using System;

namespace Ralsalor.Printing.LaserPrinters
{
  public class LaserPrinterModule : IModule
  {
    /// <summary>
    /// Both dependencies are supplied by the container when the module is created and are used only
    /// inside RegisterTypes.
    /// </summary>
    private readonly IMergeDictionaryRegistry _mergeDictionaryRegistry;
    private readonly IEventAggregator _eventAggregator;

    public LaserPrinterModule(IMergeDictionaryRegistry mergeDictionaryRegistry, IEventAggregator eventAggregator)
    {
      _mergeDictionaryRegistry = mergeDictionaryRegistry;
      _eventAggregator = eventAggregator;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
      // The relative pack-style URI names a resource dictionary compiled into this assembly, and
      // the registry adds it to the merged resources.
      _mergeDictionaryRegistry.AddDictionaryResource(new Uri("/Ralsalor.Printing.LaserPrinters;component/Resources/LaserPrinterHeaderResource.xaml", UriKind.Relative));
      
      containerRegistry.Register<IPrintConnector, LaserPrinterPrintConnector>(PrintTechnologies.LaserPrinter);
      containerRegistry.Register<IDeviceManager, LaserPrinterManager>(DeviceTypes.Laser);
      // As a singleton, every resolution under the Laser connector code returns the same navigator
      // connector instance.
      containerRegistry.RegisterSingleton<INavigatorConnector, LaserPrinterNavigatorConnector>(ConnectorsCodes.Laser);
      containerRegistry.Register<IPrintPreviewViewModel, LaserPrinterPrintPreviewViewModel>(PrintPlan.Existing);
      containerRegistry.Register<IPrintSummaryViewModel, LaserPrintSummaryViewModel>(PrintPlan.Summary);
      // A factory lambda is used because the constructor needs the preview and summary view models
      // registered under the PrintPlan.Existing and PrintPlan.Summary keys, which a plain type
      // mapping would not choose by name.
      containerRegistry.Register<IPrinterBackstageViewModel>(DeviceTypes.Laser, (provider) => new LaserPrinterBackstageViewModel(
                                                                    provider.Resolve<IEventAggregator>(), 
                                                                    provider.Resolve<ITaskFactoryWrapper>(),
                                                                    provider.Resolve<IPrintPreviewViewModel>(PrintPlan.Existing),
                                                                    provider.Resolve<ILaserPrintingService>(),
                                                                    provider.Resolve<IPrintSummaryViewModel>(PrintPlan.Summary)));

      
      containerRegistry.Register<IPrintSettingsService, PrintSettingsService>(DeviceTypes.Laser);
      // Built by hand for the same reason: the settings service it needs is the one registered
      // under the Laser key just above.
      containerRegistry.Register<ILaserPrintDialogPrinterSettings>((provider) => new LaserPrintDialogPrinterSettings (provider.Resolve<IPrintSettingsService>(DeviceTypes.Laser), provider.Resolve<IEventAggregator>(), provider.Resolve<IResolution>()));
      // Registered without a key, so it is the instance returned by an unnamed resolution of this
      // interface.
      containerRegistry.Register<IPrinterHardwareMarginService, PrinterHardwareMarginService>();
      containerRegistry.Register<IGridDescriptionFactory, AcmGridDescriptionFactory>(DeviceTypes.Acm);
      containerRegistry.Register<IGridDescriptionFactory, PllGridDescriptionFactory>(DeviceTypes.Pll);
      containerRegistry.Register<IGridDescriptionFactory, PfGridDescriptionFactory>(DeviceTypes.Pf);
      // Keyed by the class name rather than by a device type, so callers must resolve it with that
      // exact string.
      containerRegistry.Register<IGridDescriptionFactory, PaperSheetGridDescriptionFactory>(nameof(PaperSheetGridDescriptionFactory));
      containerRegistry.Register<ILaserPrintingService, LaserPrintingService>();
      containerRegistry.Register<IFixedDocumentService, PaperSheetFixedDocumentService>(DeviceTypes.Pf);
      containerRegistry.Register<IPageContentService, CommonPageContentService>(DeviceTypes.Pf);
      containerRegistry.Register<IPageContentService, AcmPageContentService>(DeviceTypes.Acm);
      containerRegistry.Register<IMarkerListComposer, LabelsSheetToPrintComposer>(ComposersCodes.SheetLabels);
      containerRegistry.Register<IPrintPreviewZoomViewModel, LaserPrintPreviewZoomViewModel>(DeviceTypes.Laser);
      // A single spooling processor, typed to the laser printing service, is shared by every
      // resolution under the Laser key.
      containerRegistry.RegisterSingleton<IPrinterProcessor, SpoolingPrinterProcessor<ILaserPrintingService>>(DeviceTypes.Laser);
      // Published last, so subscribers react only after every registration above is in place.
      _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
      // Nothing is done after initialization; all setup lives in RegisterTypes.
      return;
    }
  }
}
