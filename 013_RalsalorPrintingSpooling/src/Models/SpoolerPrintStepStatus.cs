/*
 * Mutable status for one print step: flags for preparing, started, finished and succeeded, plus
 * the printer status. All flags start false and Status starts null. The setters raise no
 * notifications, and nothing here keeps the flags consistent with one another.
 */
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Spooling.Models;

public class SpoolerPrintStepStatus : IPrintStepStatus
{
    #region Vars

    private bool _finished;
    private bool _isSucceeded;
    private bool _isStarted;
    private bool _isPreparing;
    private IPrinterStatus _status;

    #endregion

    #region Properties

    public bool Finished
    {
        get => _finished;
        set => _finished = value;
    }

    public bool IsSucceeded
    {
        get => _isSucceeded;
        set => _isSucceeded = value;
    }

    public bool IsStarted
    {
        get => _isStarted;
        set => _isStarted = value;
    }

    public bool IsPreparing
    {
        get => _isPreparing;
        set => _isPreparing = value;
    }

    public IPrinterStatus Status
    {
        get => _status;
        set => _status = value;
    }

    #endregion
}
