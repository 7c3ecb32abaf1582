namespace Ralsalor.Printing.Spooling.ViewModels
{
    using Core.Printing;
    using Core.TemplateSelectors;
    using Printing.Models;

    public interface ISpoolerDeviceViewModel : IDeviceViewModel, IDataTemplateNameProvider
    {
        /// <summary>
        /// Spooler queue behind this device.
        /// </summary>
        IRalsalorPrintQueue Queue { get; }

        bool IsValid { get; }

        /// <summary>
        /// Width of the printable area of the printable page
        /// </summary>
        double PageWidth { get; set; }

        /// <summary>
        /// Height of the printable area of the printable page
        /// </summary>
        double PageHeight { get; set; }

        /// <summary>
        /// Is the page forced to landscape regardless of the user's selection?
        /// </summary>
        bool ForceLandscape { get; }
        /// <summary>
        /// Pixel size of the printer setting the page's vertical position regarding the drawing area
        /// </summary>
        double PrinterOriginVertical { get; set; }
        /// <summary>
        /// Pixel size of the printer setting the page's Horizontal position regarding the drawing area
        /// </summary>
        double PrinterOriginHorizontal { get; set; }
    }
}
