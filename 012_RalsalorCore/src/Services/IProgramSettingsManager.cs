/*
 * Declares reading default and custom settings values by master and item id, saving a string
 * value, and resetting an item to its default.
 */
namespace Ralsalor.Core.Services
{
    public interface IProgramSettingsManager
    {
        SettingsValue GetDefaultValue(string masterId, string itemId);

        SettingsValue GetCustomValue(string masterId, string itemId);

        void ResetToDefault(string masterId, string itemId);

        void SaveValue(string masterId, string itemId, string value);
    }
}
