/*
 * Stores and restores the Epson matrix print offsets for each device and media dimension pair in
 * program settings, under one fixed category. Applying loads the custom value, or the default when
 * no custom value exists, deserializes it and copies the two offsets into the dialog settings.
 * Saving copies the same two offsets into a new settings object and serializes it. Both reject
 * settings objects that are not Epson storable settings.
 */
using System;
using System.Globalization;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Services;
using Norbeza.Infrastructure.Serializers;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public class PrintSettingsService : IPrintSettingsService
    {
        /// <summary>
        /// Category under which every device and media key of this service is stored; changing it
        /// would orphan values already saved.
        /// </summary>
        private const string SettingsCategory = "Ralsalor.Printing.EpsonDevices.Services.PrintSettingsService";
        private readonly IProgramSettingsManager programSettingsManager;
        private readonly ISerializer serializer;

        public PrintSettingsService(IProgramSettingsManager programSettingsManager, ISerializer serializer)
        {
            this.programSettingsManager = programSettingsManager;
            this.serializer = serializer;
        }

        /// <summary>
        /// Returns the IsDefault flag of the value that was applied, which is true when the default
        /// was used because no custom value was found.
        /// </summary>
        public bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            if (!(printDialogSettings is IEpsonStorablePrinterSettings sd301PrintDialogSettings))
            {
                throw new ArgumentException(@"Cannot apply settings are of wrong class:" + printDialogSettings.GetType().Name);
            }

            string settingsForDocumentId = BuildSettingsId(deviceId, mediaDimensionId);
            // A custom value takes precedence; the default is looked up only when the custom
            // lookup returns null.
            SettingsValue storedSettings =
                programSettingsManager.GetCustomValue(SettingsCategory, settingsForDocumentId) ??
                programSettingsManager.GetDefaultValue(SettingsCategory, settingsForDocumentId);
            CopySettings(serializer.Deserialize<EpsonStorablePrinterSettings>(storedSettings.Value), sd301PrintDialogSettings);
            return storedSettings.IsDefault;
        }

        /// <summary>
        /// Copies only the left and top matrix offsets; every other property of the target is left
        /// unchanged.
        /// </summary>
        private static void CopySettings(IEpsonStorablePrinterSettings source, IEpsonStorablePrinterSettings target)
        {
            target.MatrixLeftOffset = source.MatrixLeftOffset;
            target.MatrixTopOffset = source.MatrixTopOffset;
        }

        public void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            if (!(printDialogSettings is IEpsonStorablePrinterSettings sd301PrintDialogSettings))
            {
                throw new ArgumentException(@"Cannot apply settings are of wrong class:" + printDialogSettings.GetType().Name);
            }

            string settingsForDocumentId = BuildSettingsId(deviceId, mediaDimensionId);
            // A new settings object is used so that only the two offsets are serialized, not the
            // rest of the dialog's state.
            var marksToStore = new EpsonStorablePrinterSettings();
            CopySettings(sd301PrintDialogSettings, marksToStore);
            string serializedSettings = serializer.Serialize(marksToStore);
            programSettingsManager.SaveValue(SettingsCategory, settingsForDocumentId, serializedSettings);
        }

        public void ResetToDefault(int deviceId, int mediaDimensionId)
        {
            var settingsForDocumentId = BuildSettingsId(deviceId, mediaDimensionId);
            programSettingsManager.ResetToDefault(SettingsCategory, settingsForDocumentId);
        }

        /// <summary>
        /// Builds the settings key, such as "D3M12" for device 3 and media dimension 12. The
        /// invariant culture keeps the number formatting fixed across locales.
        /// </summary>
        private static string BuildSettingsId(int deviceId, int mediaDimensionId) =>
            string.Format(CultureInfo.InvariantCulture, @"D{0}M{1}", deviceId, mediaDimensionId);
    }
}
