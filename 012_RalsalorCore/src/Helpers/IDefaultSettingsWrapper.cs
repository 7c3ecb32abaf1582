/*
 * Contract for reading and changing application settings, with Upgrade and Save for the stored
 * copy. Properties with setters can be changed by callers; the rest, such as the common folder and
 * the remote addresses, are read-only through this interface.
 */
using System.Collections.Specialized;

namespace Ralsalor.Core.Helpers
{
    public interface IDefaultSettingsWrapper
    {
        void Upgrade();

        void Save();

        string LanguageCode { get; set; }

        string CommonFolder { get; }

        string LastUpdateInstaller { get; set; }

        string LicenseFile { get; }

        int MarkerScale { get; set; }

        string RemoteServerAddress { get; }
       
        string RemoteCloudAddress { get; }

        StringCollection SupportedLanguages { get; }

        string UpdateBranch { get; set; }

        int LicenseReminder { get; set; }
    }
}
