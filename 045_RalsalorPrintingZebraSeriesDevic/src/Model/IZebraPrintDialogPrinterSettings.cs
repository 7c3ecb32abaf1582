using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.GridReliant.Thermo.Services;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model
{
    /// <summary>
    /// Represent print dialog settings for Zebra dialog printer.
    /// </summary>
    public interface IZebraPrintDialogPrinterSettings : IStorablePrintDialogPrinterSettings, IThermoPrintDialogPrinterSettings, IZebraStorablePrinterSettings
    {
        /// <summary>
        /// Gets or sets whether print media should be mirrored.
        /// </summary>
        bool Mirror { get; set; }
    }
}
