using Ralsalor.Core.Printing;
using Ralsalor.Core.Views;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.Spooling.Models;

/// <summary>
/// Print settings of a job sent through the Windows print spooler: the dialog options plus the
/// queue, its DEVMODE and what the document is built from.
/// </summary>
public interface ISpoolerPrintSettings : IPrintSettings
{
    ISpoolerDeviceViewModel Device { get; }

    string DocumentTemplate { get; }

    IMarkerListWithSettings MarkerListWithSettings { get; }

    /// <summary>
    /// The printer driver settings the print ticket is made from.
    /// </summary>
    byte[] DevMode { get; }
}
