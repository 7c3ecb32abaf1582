/*
 * Holds the matrix left and top offsets stored for Epson printing.
 */
namespace Ralsalor.Database.Core.Printing
{
    public class EpsonStorablePrinterSettings : IEpsonStorablePrinterSettings
    {
        public decimal MatrixLeftOffset { get; set; }
        public decimal MatrixTopOffset { get; set; }
    }
}
