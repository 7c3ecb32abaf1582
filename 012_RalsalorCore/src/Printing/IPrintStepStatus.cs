/*
 * Progress flags of one print step, together with a printer status.
 */
namespace Ralsalor.Core.Printing
{
    public interface IPrintStepStatus
    {
        bool Finished { get; }
        bool IsSucceeded { get; }
        bool IsStarted { get; }
        bool IsPreparing { get; }
        IPrinterStatus Status { get; }
    }
}
