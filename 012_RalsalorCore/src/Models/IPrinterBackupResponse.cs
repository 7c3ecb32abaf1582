using Ralsalor.Core.Versioning;

namespace Ralsalor.Core.Models
{
    /// <summary>
    /// Result of a printer backup or restore; Error holds the reason when Success is false.
    /// </summary>
    public interface IPrinterBackupResponse
    {
        bool Success { get; }
        string Error { get; }
        /// <summary>
        /// Versions of the printer's files after a restore; null when they are not known.
        /// </summary>
        PrinterFileVersions FileVersions { get; }
    }
}
