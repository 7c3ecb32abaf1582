/*
 * Stores Falcon print dialog settings per device and media dimension through the program settings
 * manager, serialized as a single value under one fixed category. Loading prefers a custom value
 * and falls back to the default, deserializes it and copies it onto the caller's object; saving
 * copies the caller's values into a fresh settings object before serializing. Both directions and
 * the reset share the same device and media key.
 */
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.Services;
using System;
using System.Globalization;
using Norbeza.Infrastructure.Serializers;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    /// <summary>
    /// Print settings service.  
    /// </summary>
    public class PrintSettingsService : IPrintSettingsService
    {
        /// <summary>
        /// Program settings category.
        /// </summary>
        private const string ProgramSettingsCategory = "Ralsalor.Printing.EngravingDevices.Services.PrintSettingsService";

        /// <summary>
        /// Printer settings serializer.
        /// </summary>
        private readonly ISerializer _serializer;

        /// <summary>
        /// <see cref="IProgramSettingsManager"/> implementation that can store printer settings for different devices.
        /// </summary>
        private readonly IProgramSettingsManager _programSettingsManager;

        /// <summary>
        /// Creates <see cref="PrintSettingsService"/> instance.
        /// </summary>
        /// <param name="programSettingsManager">
        /// <see cref="IProgramSettingsManager"/> implementation that can store printer settings for different devices.
        /// </param>
        /// <param name="serializer">Printer settings serializer.</param>
        public PrintSettingsService(IProgramSettingsManager programSettingsManager, ISerializer serializer)
        {
            _programSettingsManager = programSettingsManager;
            _serializer = serializer;
        }

        /// <inheritdoc />
        public bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            // Only Falcon settings objects are accepted; any other runtime type throws
            // ArgumentException naming that type.
            if (!(printDialogSettings is IFalconStorablePrinterSettings falconStorablePrinterSettings))
            {
                throw new ArgumentException(@"Incorrect printDialogSettings type: " + printDialogSettings.GetType().Name);
            }

            var storageKey = GetStorageKey(deviceId, mediaDimensionId);
            // A custom value for this key wins; when there is none the category default is read
            // instead.
            var settingsValue = _programSettingsManager.GetCustomValue(ProgramSettingsCategory, storageKey) ??
                                _programSettingsManager.GetDefaultValue(ProgramSettingsCategory, storageKey);

            Transfer(_serializer.Deserialize<FalconStorablePrinterSettings>(settingsValue.Value), falconStorablePrinterSettings);
            // The caller learns whether the applied settings came from the value flagged as
            // default.
            return settingsValue.IsDefault;
        }

        /// <inheritdoc />
        public void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            if (!(printDialogSettings is IFalconStorablePrinterSettings falconStorablePrinterSettings))
            {
                throw new ArgumentException(@"Incorrect printDialogSettings type: " + printDialogSettings.GetType().Name);
            }

            var storageKey = GetStorageKey(deviceId, mediaDimensionId);
            // Copying into a fresh concrete object means only the four transferred values are
            // written, whatever else the dialog object carries.
            var printerSettings = new FalconStorablePrinterSettings();
            Transfer(falconStorablePrinterSettings, printerSettings);

            var serializedSettings = _serializer.Serialize(printerSettings);
            _programSettingsManager.SaveValue(ProgramSettingsCategory, storageKey, serializedSettings);
        }

        /// <summary>
        /// Decides which settings persist: load and save both pass through here, so a field left
        /// out is neither stored nor restored.
        /// </summary>
        private static void Transfer(IFalconStorablePrinterSettings source, IFalconStorablePrinterSettings target)
        {
            target.SheetLeftOffset = source.SheetLeftOffset;
            target.SheetTopOffset = source.SheetTopOffset;
            target.PrintSpeed = source.PrintSpeed;
            target.PowerLevel = source.PowerLevel;
        }

        /// <inheritdoc />
        public void ResetToDefault(int deviceId, int mediaDimensionId)
        {
            // Works on the same key that ApplyStoredSettingsTo and SaveSettingsFrom use.
            _programSettingsManager.ResetToDefault(ProgramSettingsCategory, GetStorageKey(deviceId, mediaDimensionId));
        }

        private static string GetStorageKey(int deviceId, int mediaDimensionId)
        {
            // Device 3 with media 12 gives "3_12"; the invariant culture keeps the number format
            // the same in every locale.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", deviceId, mediaDimensionId);
        }
    }
}
