/*
 * Registers the card printer pieces with the Prism container and merges the card resource
 * dictionary. These pieces are the print connector, device manager, navigator connector, preview,
 * summary, backstage, settings, grid, document and content services, and the spooling processor.
 * Most registrations carry a name so they can sit beside other printer modules' implementations of
 * the same interfaces. The backstage and dialog settings are built by factory lambdas that resolve
 * those named dependencies explicitly. RegisterTypes does all the work and ends by publishing
 * ModuleRegisteredEvent; OnInitialized does nothing.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.ViewModel;
using Ralsalor.Printing.CardPrinters.Factories;
using Ralsalor.Printing.CardPrinters.Models;
using Ralsalor.Printing.CardPrinters.Navigator;
using Ralsalor.Printing.CardPrinters.Print;
using Ralsalor.Printing.CardPrinters.Services;
using Ralsalor.Printing.CardPrinters.ViewModels;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Services;
using System;

namespace Ralsalor.Printing.CardPrinters
{
  public class CardPrinterModule : IModule
  {
    /// <summary>
    /// Used only to merge the card resource dictionary into the application resources during
    /// RegisterTypes.
    /// </summary>
    private readonly IMergeDictionaryRegistry mergeDictionaryRegistry;
    /// <summary>
    /// Used to publish ModuleRegisteredEvent once every registration is in place.
    /// </summary>
    private readonly IEventAggregator eventAggregator;

    public CardPrinterModule(
      IEventAggregator eventAggregator,
      IMergeDictionaryRegistry mergeDictionaryRegistry)
    {
      this.eventAggregator = eventAggregator;
      this.mergeDictionaryRegistry = mergeDictionaryRegistry;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
      // The pack URI points into this assembly's component resources, so the dictionary resolves
      // only while this assembly is loaded.
      this.mergeDictionaryRegistry.AddDictionaryResource(new Uri("pack://application:,,,/Ralsalor.Printing.CardPrinters;component/Resources/SpoolerLocals.CardPrinters.xaml", UriKind.Absolute));
      containerRegistry.Register<IPrintConnector, CardPrinterPrintConnector>("PrintConnector");
      containerRegistry.Register<IDeviceManager, CardPrinterManager>("CardPrinterManager");
      // Singleton, so one navigator connector instance is shared for the container's lifetime,
      // unlike the transient registrations around it.
      containerRegistry.RegisterSingleton<INavigatorConnector, CardPrinterNavigatorConnector>("CardPrinterNavigatorConnector");
      containerRegistry.Register<IPrintPreviewViewModel, CardPrinterPrintPreviewViewModel>("CardPrinterPrintPreviewViewModel");
      containerRegistry.Register<IPrintSummaryViewModel, CardPrintSummaryViewModel>("CardPrintSummaryViewModel");
      // A plain type registration would resolve the unnamed preview and summary; this lambda
      // passes the card ones registered under their names above.
      containerRegistry.Register<IPrinterBackstageViewModel>("CardPrinterBackstageViewModel", e => new CardPrinterBackstageViewModel(e.Resolve<IEventAggregator>(), e.Resolve<ITaskFactoryWrapper>(), e.Resolve<IPrintPreviewViewModel>("CardPrinterPrintPreviewViewModel"), e.Resolve<ICardPrintingService>(), e.Resolve<IPrintSummaryViewModel>("CardPrintSummaryViewModel")));
      // Named for cards: the engraving, Epson and Zebra modules register their own services as
      // "PrintSettingsService", and the last registration under one name wins.
      containerRegistry.Register<Ralsalor.Printing.Services.IPrintSettingsService, Ralsalor.Printing.CardPrinters.Services.PrintSettingsService>("CardPrintSettingsService");
      // Built by hand so the settings get the print settings service registered as
      // "CardPrintSettingsService" above.
      containerRegistry.Register<ICardPrintDialogPrinterSettings>(e => new CardPrintDialogPrinterSettings(e.Resolve<Ralsalor.Printing.Services.IPrintSettingsService>("CardPrintSettingsService"), e.Resolve<IEventAggregator>(), e.Resolve<Ralsalor.Common.Models.IResolution>()));
      containerRegistry.Register<Ralsalor.Printing.Spooling.Factories.IGridDescriptionFactory, Ralsalor.Printing.CardPrinters.Factories.PfcGridDescriptionFactory>("PfcGridDescriptionFactory");
      // Left unnamed: the backstage factory above resolves it without a name, and the spooling
      // processor below is typed on this interface.
      containerRegistry.Register<ICardPrintingService, CardPrintingService>();
      containerRegistry.Register<IFixedDocumentService, CardFixedDocumentService>("CardFixedDocumentService");
      containerRegistry.Register<IPageContentService, CommonCardContentService>("CommonCardContentService");
      containerRegistry.Register<IMarkerListComposer, LabelsCardToPrintComposer>("LabelsCardToPrintComposer");
      containerRegistry.Register<IPrintPreviewZoomViewModel, CardPrintPreviewZoomViewModel>("CardPrintPreviewZoomViewModel");
      // Singleton, so every resolve of "CardPrinterProcessor" gets the same spooling processor
      // bound to the card printing service.
      containerRegistry.RegisterSingleton<IPrinterProcessor, SpoolingPrinterProcessor<ICardPrintingService>>("CardPrinterProcessor");
      // Published last, so subscribers reacting to it find every registration above already in the
      // container.
      this.eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
    }

    /// <summary>
    /// Nothing runs after initialization; everything this module needs is set up in RegisterTypes.
    /// </summary>
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
  }
}
