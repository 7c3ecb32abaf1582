using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Services;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;

namespace Ralsalor.Printing.Services
{
    /// <summary>
    /// Lists the printers every device module finds, marked with the disabled state stored in the
    /// settings, and stores that state.
    /// </summary>
    public class PrinterInfoProvider : IPrinterInfoProvider
    {
        private readonly IDeviceManager[] _deviceManagers;
        private readonly IDisabledPrintersSettingsManager _disabledPrintersSettingsManager;

        public PrinterInfoProvider(IDeviceManager[] deviceManagers, IDisabledPrintersSettingsManager disabledPrintersSettingsManager)
        {
            _deviceManagers = deviceManagers;
            _disabledPrintersSettingsManager = disabledPrintersSettingsManager;
        }

        public IList<IPrinterInfo> SearchForInstalledPrinters()
        {
            var disabledPaths = _disabledPrintersSettingsManager.GetDisabledPrinters().Select(e => e.DevicePath).ToList();
            var infos = _deviceManagers.SelectMany(e => e.GetPrintersInfo()).ToList();

            // A printer counts as disabled when its device path is stored as disabled.
            foreach (var info in infos.Where(e => e.CanDisable))
            {
                info.IsDisabled = disabledPaths.Contains(info.DevicePath);
            }

            return infos;
        }

        public void SavePrintersInfo(IEnumerable<IPrinterInfo> infos)
        {
            _disabledPrintersSettingsManager.Save(infos);
        }
    }
}
