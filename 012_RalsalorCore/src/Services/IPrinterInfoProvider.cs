/*
 * Searches for installed printers and saves a set of printer info records.
 */
using Ralsalor.Database.Core.Printing;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface IPrinterInfoProvider
    {
        IList<IPrinterInfo> SearchForInstalledPrinters();
        void SavePrintersInfo(IEnumerable<IPrinterInfo> infos);
    }
}
