/*
 * Printer state: printing and error flags, ribbon validity, ribbon name, ribbon amount in percent,
 * and an error message.
 */
namespace Ralsalor.Core.Printing
{
    public interface IPrinterStatus
    {
        bool IsPrinting { get; }
        bool IsError { get; }
        bool IsRibbonValid { get; }
        string RibbonName { get; }
        int RibbonAmountInPercentages { get; }
        string ErrorMessage { get; }
    }
}
