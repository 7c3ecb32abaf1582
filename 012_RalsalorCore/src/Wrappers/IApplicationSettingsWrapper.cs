namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Switches and server addresses read from the application configuration file.
    /// </summary>
    public interface IApplicationSettingsWrapper
    {
        bool AuthenticationSupported { get; }

        bool DeviceBackupSupported { get; }

        string BouncerServerUrl { get; }

        bool MarkingDocumentVersionControl { get; }

        bool ReportErrors { get; }

        string ErrorServerUrl { get; }

        string PrinterServerUrl { get; }

        string RemoteServerAddress { get; }
    }
}
