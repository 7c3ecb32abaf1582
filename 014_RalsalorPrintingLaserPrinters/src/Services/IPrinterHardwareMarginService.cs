/*
 * Declares printer hardware margin operations: a margin geometry string from page size and origin,
 * and grid descriptions for paper sheet media.
 */
using System;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public interface IPrinterHardwareMarginService
    {
        String CreateMarginGeometry(Double pageWidth, Double pageHeight, Double originHorizontal, Double originVertical);
        /// <summary>
        /// Unlike InitiateGridDescription, this also receives the device view model.
        /// </summary>
        IGridDescription CalculateGridDescription(IPaperSheetMediaDimension mediaDimension, IDeviceViewModel device);
        IGridDescription InitiateGridDescription(IPaperSheetMediaDimension mediaDimension);
    }
}
