/*
 * Reports a printer backup outcome. Success is derived from whether an error text is present, and
 * file versions are assigned after construction.
 */
using Ralsalor.Core.Versioning;

namespace Ralsalor.Core.Models
{
    public class PrinterBackupResponse : IPrinterBackupResponse
    {
        public bool Success { get; }
        public string Error { get; }
        public PrinterFileVersions FileVersions { get; set; }

        public PrinterBackupResponse(string error = null)
        {
            Success = string.IsNullOrEmpty(error);
            Error = error;
        }
    }
}
