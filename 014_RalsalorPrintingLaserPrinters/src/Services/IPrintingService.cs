/*
 * Declares the contract for printing a marking document with the given laser print settings.
 */
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.LaserPrinters.Model;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public interface IPrintingService
    {
        bool PrintDocument(IMarkingDocument markingDocument, LaserPrintSettings laserPrintSettings);
    }
}
