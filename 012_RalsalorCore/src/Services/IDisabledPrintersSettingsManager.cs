/*
 * Declares saving a set of printer infos and reading back the disabled ones as IPrinterInfo.
 */
using Ralsalor.Core.Printing;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface IDisabledPrintersSettingsManager
    {
        void Save(IEnumerable<IPrinterInfo> infos);

        IEnumerable<IPrinterInfo> GetDisabledPrinters();
    }
}
