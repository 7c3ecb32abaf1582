/*
 * Immutable pair of a settings string and a flag that tells whether it is the default value.
 */
namespace Ralsalor.Core.Services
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
