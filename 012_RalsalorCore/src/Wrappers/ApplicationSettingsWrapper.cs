/*
 * Exposes application settings from the config file's appSettings section through
 * ConfigurationManager and re-reads them on each property access. A nested holder class creates
 * the single shared instance. Boolean flags come back false when the key is missing or not a valid
 * boolean. String settings return the raw value, which is null when the key is absent.
 */
using System.Configuration;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Core.Wrappers
{
    public class ApplicationSettingsWrapper : IApplicationSettingsWrapper
    {
        public static ApplicationSettingsWrapper Instance => ApplicationSettingsHolder.LazyInstance;

        /// <summary>
        /// bool.TryParse ignores case, so "True" gives true, while "yes", an empty value or a
        /// missing key gives false.
        /// </summary>
        public bool AuthenticationSupported =>
            bool.TryParse(ConfigurationManager.AppSettings["AuthenticationSupported"], out var result) && result;

        public bool DeviceBackupSupported =>
            bool.TryParse(ConfigurationManager.AppSettings["DeviceBackupSupported"], out var result) && result;

        public string BouncerServerUrl => ConfigurationManager.AppSettings["BouncerServerUrl"];

        public bool MarkingDocumentVersionControl =>
            bool.TryParse(ConfigurationManager.AppSettings["MarkingDocumentVersionControl"], out var result) && result;

        public bool ReportErrors =>
            bool.TryParse(ConfigurationManager.AppSettings["ReportErrors"], out var result) && result;

        public string ErrorServerUrl => ConfigurationManager.AppSettings["ErrorServerUrl"];

        public string PrinterServerUrl => ConfigurationManager.AppSettings["PrinterServerUrl"];

        public string RemoteServerAddress => ConfigurationManager.AppSettings["RemoteServerAddress"];

        private static class ApplicationSettingsHolder
        {
            internal static readonly ApplicationSettingsWrapper LazyInstance;

            /// <summary>
            /// Runs once, on first use of Instance.
            /// </summary>
            static ApplicationSettingsHolder()
            {
                LazyInstance = new ApplicationSettingsWrapper();
            }
        }
    }
}
