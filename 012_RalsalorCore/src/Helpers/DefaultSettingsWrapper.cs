/*
 * Exposes the application's Settings.Default through IDefaultSettingsWrapper, forwarding each
 * property and method straight to it. Properties with setters change only the in-memory values
 * until Save runs. CommonFolder, LicenseFile, the two remote addresses and SupportedLanguages have
 * no setter here, so callers of this wrapper can only read them. Upgrade and Save pass through
 * unchanged.
 */
using System.Collections.Specialized;
using Ralsalor.Core.Properties;

namespace Ralsalor.Core.Helpers
{
    public class DefaultSettingsWrapper : IDefaultSettingsWrapper
    {
        /// <summary>
        /// Captured once in the constructor, so every wrapper instance works on the same
        /// process-wide Settings.Default object.
        /// </summary>
        private readonly Settings _settings;

        public DefaultSettingsWrapper()
        {
            _settings = Settings.Default;
        }

        /// <summary>
        /// Copies values stored by a previous application version into the current settings, as
        /// ApplicationSettingsBase.Upgrade does.
        /// </summary>
        public void Upgrade()
        {
            _settings.Upgrade();
        }

        /// <summary>
        /// Writes the current values, including any assigned through the setters below, to the
        /// settings store.
        /// </summary>
        public void Save()
        {
            _settings.Save();
        }

        public string LanguageCode
        {
            get { return _settings.LanguageCode; }
            set { _settings.LanguageCode = value; }
        }

        public string CommonFolder => _settings.CommonFolder;

        public string LastUpdateInstaller
        {
            get { return _settings.LastUpdateInstaller; }
            set { _settings.LastUpdateInstaller = value; }
        }

        public string LicenseFile => _settings.LicenseFile;

        public int MarkerScale
        {
            get { return _settings.MarkerScale; }
            set { _settings.MarkerScale = value; }
        }

        public string RemoteServerAddress => _settings.RemoteServerAddress;

        public string RemoteCloudAddress => _settings.RemoteCloudAddress;

        public StringCollection SupportedLanguages => _settings.SupportedLanguages;

        public string UpdateBranch
        {
            get { return _settings.UpdateBranch; }
            set { _settings.UpdateBranch = value; }
        }

        public int LicenseReminder
        {
            get { return _settings.LicenseReminder; }
            set { _settings.LicenseReminder = value; }
        }
    }
}
