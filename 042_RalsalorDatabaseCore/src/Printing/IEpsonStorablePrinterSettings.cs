/*
 * Adds matrix left and top offsets to the storable printer settings contract.
 */
namespace Ralsalor.Database.Core.Printing
{
    public interface IEpsonStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal MatrixLeftOffset { get; set; }
        decimal MatrixTopOffset { get; set; }
    }
}
