/*
 * Saves and reloads the printers marked as disabled, as IPrinterInfo entries.
 */
using Ralsalor.Database.Core.Printing;
using System.Collections.Generic;

namespace Ralsalor.Database.Core.Services
{
    public interface IDisabledPrintersSettingsManager
    {
        void Save(IEnumerable<IPrinterInfo> infos);

        IEnumerable<IPrinterInfo> GetDisabledPrinters();
    }
}
