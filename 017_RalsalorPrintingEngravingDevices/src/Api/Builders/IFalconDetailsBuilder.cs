/*
 * Asynchronously builds device details from a device path, a port number and a user-chosen printer
 * name.
 */
using System.Threading.Tasks;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;

namespace Ralsalor.Printing.EngravingDevices.Api.Builders;
public interface IFalconDetailsBuilder
{
    Task<IDeviceDetails> GetDeviceDetails(string devicePath, int devicePort, string userPrinterName);
}
