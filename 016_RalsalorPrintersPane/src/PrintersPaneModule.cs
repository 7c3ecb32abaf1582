/*
 * Registers the printers pane with the Prism container and shell. The view model and the view
 * become singletons, and the view is attached to the documents region. A ModuleRegisteredEvent is
 * published once registration is done. Initialization needs no further work.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Printing.Events;
using Ralsalor.PrintersPane.ViewModels;
using Ralsalor.PrintersPane.Views;

namespace Ralsalor.PrintersPane
{
    public class PrintersPaneModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;

        public PrintersPaneModule(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // With one shared instance, the view and anything else that resolves the interface see
            // the same queues and event subscriptions.
            containerRegistry.RegisterSingleton<IPrintersPaneViewModel, PrintersPaneViewModel>();
            containerRegistry.RegisterSingleton<PrintersPaneView>();

            _regionManager.RegisterViewWithRegion(RegionNames.DocumentsRegion, typeof(PrintersPaneView));
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {

        }
    }
}
