/*
 * Stores and restores the length-adjustment part of printer dialog settings, per device and media
 * dimension, in the program settings store under the "PrintSettings" group. Loading reads the
 * custom value or falls back to the default, deserializes it and copies two properties into the
 * dialog settings. Saving copies the same two properties into a fresh object, serializes it and
 * writes it. A load records its key and later saves reuse that key, so the usual order is load
 * before save.
 */
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Services;
using System;
using System.Globalization;
using Mscorlib = System;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public class PrintSettingsService : IPrintSettingsService
    {
        private const string printSettingsCollectionName = "Ralsalor.Printing.TSeriesDevices.Services.PrintSettingsService";
        private readonly IProgramSettingsManager programSettingsManager;
        private readonly Norbeza.Infrastructure.Serializers.ISerializer serializer;

        /// <summary>
        /// Set by each load and never cleared, so every save after a load writes to the most
        /// recently loaded key, even when different ids are passed.
        /// </summary>
        private string lastKeyUsedForLoad;

        public PrintSettingsService(IProgramSettingsManager programSettingsManager, Norbeza.Infrastructure.Serializers.ISerializer serializer)
        {
            this.programSettingsManager = programSettingsManager;
            this.serializer = serializer;
        }

        public bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            // A null argument also comes out of the as-cast as null, and the message line then
            // throws NullReferenceException at GetType rather than ArgumentException.
            ITSeriesStorablePrinterSettings settings = printDialogSettings as ITSeriesStorablePrinterSettings;
            if (settings == null)
            {
                throw new ArgumentException("settingsToChange should be: " + typeof(ITSeriesStorablePrinterSettings).Name + ", but " + printDialogSettings.GetType().Name);
            }
            string key = FormatKey(deviceId, mediaDimensionId);
            this.lastKeyUsedForLoad = key;

            SettingsValue userSettings = (programSettingsManager.GetCustomValue("PrintSettings", key) ?? programSettingsManager.GetDefaultValue("PrintSettings", key));
            TSeriesStorablePrinterSettings restoredSettings = serializer.Deserialize<TSeriesStorablePrinterSettings>(userSettings.Value);
            
            CopyBetween(restoredSettings, settings);
            // True when no custom value existed and the default was used.
            return userSettings.IsDefault;
        }

        public void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            ITSeriesStorablePrinterSettings settings = printDialogSettings as ITSeriesStorablePrinterSettings;
            if (printDialogSettings as ITSeriesStorablePrinterSettings == null)
            {
                throw new ArgumentException("settingsToChange should be: " + typeof(ITSeriesStorablePrinterSettings).Name + ", but " + printDialogSettings.GetType().Name);
            }
            string key = lastKeyUsedForLoad ?? FormatKey(deviceId, mediaDimensionId);
            TSeriesStorablePrinterSettings settingsToSave = new TSeriesStorablePrinterSettings();

            CopyBetween(settings, settingsToSave);
            string serializedSettings = serializer.Serialize(settingsToSave);
            programSettingsManager.SaveValue("PrintSettings", key, serializedSettings);
        }

        /// <summary>
        /// Only PrintLengthAdjustment and LengthAdjustmentMode travel through storage; other
        /// settings are neither saved nor restored.
        /// </summary>
        private static void CopyBetween(ITSeriesStorablePrinterSettings source, ITSeriesStorablePrinterSettings destination)
        {
            destination.PrintLengthAdjustment = source.PrintLengthAdjustment;
            destination.LengthAdjustmentMode = source.LengthAdjustmentMode;
        }

        /// <summary>
        /// Uses the ids passed in, not the key remembered from the last load.
        /// </summary>
        public void ResetToDefault(int deviceId, int mediaDimensionId)
        {
            programSettingsManager.ResetToDefault("PrintSettings", FormatKey(deviceId, mediaDimensionId));
        }

        private static string FormatKey(int deviceId, int mediaDimensionId)
        {
            // The invariant culture keeps keys the same in every locale; device 3 with media
            // dimension 17 gives "3_17".
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", deviceId, mediaDimensionId);
        }
    }
}
