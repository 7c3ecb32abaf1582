namespace Ralsalor.Core.Models
{
    /// <summary>
    /// Result of a printer backup or restore; Error holds the reason when Success is false.
    /// </summary>
    public interface IPrinterBackupResponse
    {
        bool Success { get; }
        string Error { get; }
    }
}
