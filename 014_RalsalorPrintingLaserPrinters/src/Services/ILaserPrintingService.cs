/*
 * Adds one operation to the spooler printing contract.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <summary>
    /// Laser printing service interface
    /// </summary>
    public interface ILaserPrintingService : ISpoolerPrintingService
    {
        /// <summary>
        /// Takes a media dimension and a raw device mode buffer, and returns a byte array.
        /// </summary>
        byte[] AdjustDevMode(IMediaDimension mediaDimension, byte[] devMode);
    }
}
