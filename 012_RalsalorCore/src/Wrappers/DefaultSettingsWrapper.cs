/*
 * Exposes the application's Settings.Default values through IDefaultSettingsWrapper, and most
 * properties read and write the settings object directly. Setters change only the in-memory
 * settings. Save persists them, and Upgrade carries over values stored by an earlier application
 * version, as ApplicationSettingsBase does. Supported languages are the exception: they are copied
 * into an immutable list when the wrapper is built.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Ralsalor.Core.Models;
using Properties = Ralsalor.Core.Properties;

namespace Ralsalor.Core.Wrappers
{
    public class DefaultSettingsWrapper : IDefaultSettingsWrapper
    {
        private readonly Properties.Settings _settings;

        public DefaultSettingsWrapper()
        {
            _settings = Properties.Settings.Default;

            var languageList = new List<SupportedLanguageModel>();
            // Each language string becomes a SupportedLanguageModel. Later changes to the setting
            // do not reach this list, and an empty setting yields an empty list.
            foreach (string language in _settings.SupportedLanguages)
            {
                languageList.Add(new SupportedLanguageModel(language));
            }

            this.SupportedLanguages = languageList.ToImmutableList<SupportedLanguageModel>();
        }

        public void Upgrade()
        {
            _settings.Upgrade();
        }

        public void Save()
        {
            _settings.Save();
        }

        public string LanguageCode { get => _settings.LanguageCode; set => _settings.LanguageCode = value; }
        /// <summary>
        /// CommonFolder, LicenseFile and GdprPoliciesAddress are read-only here; the other
        /// properties write straight through to the settings object.
        /// </summary>
        public string CommonFolder => _settings.CommonFolder;
        public string EpsonHotFolderPath { get => _settings.EpsonHotFolderPath; set => _settings.EpsonHotFolderPath = value; }
        public string LastUpdateInstaller { get => _settings.LastUpdateInstaller; set => _settings.LastUpdateInstaller = value; }
        public string LicenseFile => _settings.LicenseFile;
        public int MarkerScale { get => _settings.MarkerScale; set => _settings.MarkerScale = value; }
        public ImmutableList<SupportedLanguageModel> SupportedLanguages { get; }
        public string UpdateBranch { get => _settings.UpdateBranch; set => _settings.UpdateBranch = value; }
        public int LicenseReminder { get => _settings.LicenseReminder; set => _settings.LicenseReminder = value; }
        public string GdprPoliciesAddress => _settings.GdprPoliciesAddress;
        public string RefreshToken { get => _settings.RefreshToken; set => _settings.RefreshToken = value; }
        public string UserFullName { get => _settings.UserFullName; set => _settings.UserFullName = value; }
        public string UserEmail { get => _settings.UserEmail; set => _settings.UserEmail = value; }
        public string UserId { get => _settings.UserId; set => _settings.UserId = value; }
        public string UserCountry { get => _settings.UserCountry; set => _settings.UserCountry = value; }
        public bool UserCompanyAssigned { get => _settings.UserCompanyAssigned; set => _settings.UserCompanyAssigned = value; }
        public string Domain { get => _settings.Domain; set => _settings.Domain = value; }
        public string CurrentCloudFile { get => _settings.CurrentCloudFile; set => _settings.CurrentCloudFile = value; }
    }
}
