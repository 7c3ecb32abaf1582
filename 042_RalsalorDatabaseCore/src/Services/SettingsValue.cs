/*
 * Immutable pair of a setting's string value and whether it is the default value.
 */
namespace Ralsalor.Database.Core.Services
{
    public class SettingsValue
    {
        public SettingsValue(string value, bool isDefault)
        {
            Value = value;
            IsDefault = isDefault;
        }

        public string Value { get; }
        public bool IsDefault { get; }
    }
}
