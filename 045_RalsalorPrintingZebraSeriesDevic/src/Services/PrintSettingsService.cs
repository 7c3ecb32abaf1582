/*
 * Stores and restores Zebra printer settings for each device and media dimension through the
 * program settings manager. Every entry sits under one fixed key. Its entry name is built from the
 * device and media dimension ids, and its value is a serialized ZebraStorablePrinterSettings.
 * Saving copies the dialog values into a fresh settings object and serializes it. Applying
 * deserializes the custom or default entry and copies it back into the dialog model, so both
 * directions share one copy helper.
 */
using System;
using System.Globalization;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Services;
using Norbeza.Infrastructure.Serializers;
namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class PrintSettingsService : IPrintSettingsService
    {
        /// <summary>
        /// Group key shared by every entry this service reads, writes or resets; changing it leaves
        /// values saved under the old key unread.
        /// </summary>
        private const string Key = "Ralsalor.Printing.ZebraSeriesDevices.Services.PrintSettingsService";
        private readonly IProgramSettingsManager programSettingsManager;
        private readonly ISerializer serializer;
        public PrintSettingsService(
            IProgramSettingsManager programSettingsManager,
            ISerializer serializer)
        {
            this.programSettingsManager = programSettingsManager;
            this.serializer = serializer;
        }
        public bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            var zebraPrintDialogSettings = printDialogSettings as IZebraStorablePrinterSettings;
            if (zebraPrintDialogSettings == null)
            {
                throw new ArgumentException("Cannot apply storable settings to not zebra printer settings model: " + printDialogSettings.GetType().Name);
            }
            string settingsName = GetSettingsNameFor(deviceId, mediaDimensionId);
            // A user-saved value wins, and the default entry is read only when no custom value
            // exists; its IsDefault flag becomes the return value, so callers learn whether
            // defaults were applied.
            var storedSetting = this.programSettingsManager.GetCustomValue(Key, settingsName) ??
                                this.programSettingsManager.GetDefaultValue(Key, settingsName);
            ApplyStorableSettingsToExisting(serializer.Deserialize<ZebraStorablePrinterSettings>(storedSetting.Value), zebraPrintDialogSettings);
            return storedSetting.IsDefault;
        }
        /// <summary>
        /// Copies exactly these seven properties from the first argument to the second. A setting
        /// not listed here is neither saved nor restored, so a new persisted field must be added
        /// here.
        /// </summary>
        private static void ApplyStorableSettingsToExisting(
            IZebraStorablePrinterSettings storableSettings,
            IZebraStorablePrinterSettings settings)
        {
            settings.PrintModeValue = storableSettings.PrintModeValue;
            settings.BackFeedValue = storableSettings.BackFeedValue;
            settings.DarknessLevel = storableSettings.DarknessLevel;
            settings.LabelHomeX = storableSettings.LabelHomeX;
            settings.LabelHomeY = storableSettings.LabelHomeY;
            settings.PrintSpeed = storableSettings.PrintSpeed;
            settings.TearOffPosition = storableSettings.TearOffPosition;
        }
        public void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            var zebraPrintDialogSettings = printDialogSettings as IZebraStorablePrinterSettings;
            if (!(printDialogSettings is IZebraStorablePrinterSettings))
            {
                throw new ArgumentException("Cannot apply storable settings to not zebra printer settings model: " + printDialogSettings.GetType().Name);
            }
            string settingsName = GetSettingsNameFor(deviceId, mediaDimensionId);
            // A fresh object is serialized instead of the dialog model, so only the copied
            // properties reach the stored text.
            var zebraStorableSettings = new ZebraStorablePrinterSettings();
            ApplyStorableSettingsToExisting(zebraPrintDialogSettings, zebraStorableSettings);
            string settingsToStore = this.serializer.Serialize(zebraStorableSettings);
            this.programSettingsManager.SaveValue(Key, settingsName, settingsToStore);
        }
        public void ResetToDefault(int deviceId, int mediaDimensionId)
        {
            this.programSettingsManager.ResetToDefault(Key, GetSettingsNameFor(deviceId, mediaDimensionId));
        }
        private static string GetSettingsNameFor(int deviceId, int mediaDimensionId)
        {
            // Invariant culture keeps the name the same on every machine; device 3 with media
            // dimension 12 gives "3_12".
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", deviceId, mediaDimensionId);
        }
    }
}
