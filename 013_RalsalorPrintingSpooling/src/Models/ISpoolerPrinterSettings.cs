namespace Ralsalor.Printing.Spooling.Models;

/// <summary>
/// Print dialog settings of a spooler printer, stored per device and media dimension.
/// </summary>
public interface ISpoolerPrinterSettings
{
    /// <summary>
    /// Ends the dialog session; changed settings are saved for the device and media dimension.
    /// </summary>
    void Finish(int deviceId, int mediaDimensionId);
}
