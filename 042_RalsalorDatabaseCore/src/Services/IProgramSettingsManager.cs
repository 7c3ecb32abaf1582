namespace Ralsalor.Database.Core.Services
{
    /// <summary>
    /// Settings are addressed by a master id and an item id; SettingsValue tells whether the
    /// returned string is the default.
    /// </summary>
    public interface IProgramSettingsManager
    {
        SettingsValue GetDefaultValue(string masterId, string itemId);

        SettingsValue GetCustomValue(string masterId, string itemId);

        void ResetToDefault(string masterId, string itemId);

        /// <summary>
        /// For internal use by settings services only.
        /// </summary>
        void SaveValue(string masterId, string itemId, string value);
    }
}
