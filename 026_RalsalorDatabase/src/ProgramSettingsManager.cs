/*
 * Reads and writes settings by master and item id across two repositories: a default one that is
 * only read, and a custom one that holds overrides. Read values come back as a SettingsValue whose
 * flag is true for defaults and false for custom values. SaveValue creates or updates a custom
 * row, and ResetToDefault deletes it, so later custom reads return null. The constructor updates
 * the custom schema only.
 */
using System.Globalization;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Norbeza.Database.Core;

namespace Ralsalor.Database
{
    public class ProgramSettingsManager : IProgramSettingsManager
    {
        public ProgramSettingsManager(IProgramSettingsRepository defaultSettingsRepository, IProgramSettingsRepository customSettingsRepository, ISchemaBuilder customSettingsSchemaBuilder)
        {
            _defaultSettingsRepository = defaultSettingsRepository;
            _customSettingsRepository = customSettingsRepository;
            customSettingsSchemaBuilder.UpdateSchema();
        }

        public SettingsValue GetCustomValue(string masterId, string itemId)
        {
            var settings = _customSettingsRepository.GetBy(masterId, itemId);
            // Null means no custom override is stored, unlike GetDefaultValue, which throws.
            if (settings == null) return null;
            return new SettingsValue(settings.Value, false);
        }

        public SettingsValue GetDefaultValue(string masterId, string itemId)
        {
            var settings = _defaultSettingsRepository.GetBy(masterId, itemId);
            // A missing default is raised as an error instead of being returned as null.
            if (settings == null)
                throw new System.NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Default settings for mid:'{0}' and iid:'{1}' not found.", masterId, itemId));
            return new SettingsValue(settings.Value, true);
        }

        public void ResetToDefault(string masterId, string itemId)
        {
            var settings = _customSettingsRepository.GetBy(masterId, itemId);
            if (settings != null)
            {
                // Resetting only deletes the custom row, and the default row is never touched.
                // When no custom row exists, nothing happens.
                _customSettingsRepository.Delete(settings);
            }
        }

        public void SaveValue(string masterId, string itemId, string value)
        {
            // The existing custom row gets the new value; otherwise a new row with these keys is
            // created.
            var settings = _customSettingsRepository.GetBy(masterId, itemId) ?? new ProgramSettings
            {
                MasterId = masterId,
                ItemId = itemId
            };

            settings.Value = value;
            _customSettingsRepository.Save(settings);
        }

        private readonly IProgramSettingsRepository _defaultSettingsRepository;
        private readonly IProgramSettingsRepository _customSettingsRepository;
    }   
}
