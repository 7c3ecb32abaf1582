using System.Collections.Generic;
using System.Printing;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Wraps the print server so printers can be listed.
    /// </summary>
    public interface IPrintServerWrapper
    {

        /// <summary>
        /// Creates printers list starting with CAB
        /// </summary>
        IDictionary<string, string> CreateCabPrintersList();
    }
}
