/*
 * A Prism module that registers the spooling services, the factories and a laser editor ribbon tab
 * with the container. It does nothing on initialization.
 */
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.Spooling
{
    /// <summary>
    /// This Module prism.
    /// </summary>
    public class SpoolingModule : IModule
    {
        /// <summary>
        /// Register makes each mapping transient in Prism, so every resolve creates a new instance.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IPrintServerWrapper, PrintServerWrapper>();
            containerRegistry.Register<IRalsalorPrintServer, RalsalorPrintServer>();
            containerRegistry.Register<IContentFactory, ContentFactory>();
            containerRegistry.Register<IEmptyTemplateFactory, EmptyTemplateFactory>();
            // nameof yields the member name "Laser", not the value of PrintersCodes.Laser. The tab
            // factory must be resolved under that name.
            containerRegistry.Register<IEditorRibbonTabFactory, SpoolerPrinterEditorRibbonTabFactory>(nameof(PrintersCodes.Laser));
            containerRegistry.Register<IPrintSpoolerDocumentService, PrintSpoolerDocumentService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {

        }
    }
}
