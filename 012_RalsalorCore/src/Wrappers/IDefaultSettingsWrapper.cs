using System.Collections.Immutable;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// The user settings of the application; setters change values in memory until Save is called.
    /// </summary>
    public interface IDefaultSettingsWrapper
    {
        void Upgrade();

        /// <summary>
        /// Persists every value that was set; without calling it, changes exist only in memory.
        /// </summary>
        void Save();

        /// <summary>
        /// Read when a CultureSelectorService is constructed; an empty value means the installed
        /// culture.
        /// </summary>
        string LanguageCode { get; set; }
        string CommonFolder { get; }
        string EpsonHotFolderPath { get; set; }
        string LastUpdateInstaller { get; set; }
        string LicenseFile { get; }
        int MarkerScale { get; set; }
        ImmutableList<SupportedLanguageModel> SupportedLanguages { get; }
        string UpdateBranch { get; set; }
        int LicenseReminder { get; set; }
        string GdprPoliciesAddress { get; }
        string RefreshToken { get; set; }
        string UserFullName { get; set; }
        string UserEmail { get; set; }
        string UserId { get; set; }
        string UserCountry { get; set; }
        bool UserCompanyAssigned { get; set; }
        string Domain { get; set; }
        string CurrentCloudFile { get; set; }
    }
}
