/*
 * Reads, writes and resets the calibration of the MK print dialog as one serialized entry per
 * device and media dimension pair in the program settings. Each public method first checks the
 * settings model with AsMkSettings and builds the entry name with GetSettingsNameFor. Copy then
 * moves the stored fields between the dialog model and a MkStorablePrinterSettings, which the
 * serializer turns to and from text.
 */
using System;
using System.Globalization;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Stores the MK calibration of the print dialog per device and media dimension, under keys
    /// such as "1_12"; with nothing stored for the pair, the default of the settings database
    /// applies.
    /// </summary>
    public class PrintSettingsService : IPrintSettingsService
    {
        /// <summary>
        /// Every entry shares this section key and differs only by name; values stored under
        /// another key would not be found here.
        /// </summary>
        private const string Key = "Ralsalor.Printing.MkSeriesDevices.Services.PrintSettingsService";

        private readonly IProgramSettingsManager _programSettingsManager;
        private readonly ISerializer _serializer;

        public PrintSettingsService(IProgramSettingsManager programSettingsManager, ISerializer serializer)
        {
            _programSettingsManager = programSettingsManager;
            _serializer = serializer;
        }

        public bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            var settings = AsMkSettings(printDialogSettings);
            var name = GetSettingsNameFor(deviceId, mediaDimensionId);
            // A value the user saved wins over the default; IsDefault then tells the caller which
            // of the two was applied.
            var stored = _programSettingsManager.GetCustomValue(Key, name) ?? _programSettingsManager.GetDefaultValue(Key, name);
            // The values are written into the caller's dialog model, so that object is changed in
            // place.
            Copy(_serializer.Deserialize<MkStorablePrinterSettings>(stored.Value), settings);
            return stored.IsDefault;
        }

        public void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            var settings = AsMkSettings(printDialogSettings);
            // A fresh object is serialized so that only the fields Copy sets go to storage, not
            // the rest of the dialog model.
            var toStore = new MkStorablePrinterSettings();
            Copy(settings, toStore);
            _programSettingsManager.SaveValue(Key, GetSettingsNameFor(deviceId, mediaDimensionId), _serializer.Serialize(toStore));
        }

        public void ResetToDefault(int deviceId, int mediaDimensionId)
        {
            _programSettingsManager.ResetToDefault(Key, GetSettingsNameFor(deviceId, mediaDimensionId));
        }

        private static IMkStorablePrinterSettings AsMkSettings(IStorablePrinterSettings printDialogSettings)
        {
            // Any other settings type is refused before the settings store is touched.
            if (!(printDialogSettings is IMkStorablePrinterSettings settings))
            {
                throw new ArgumentException("Cannot apply storable settings to not MK printer settings model: " + printDialogSettings.GetType().Name);
            }

            return settings;
        }

        /// <summary>
        /// Only these fields are stored; the cut compensation and back-side rotation are not.
        /// </summary>
        private static void Copy(IMkStorablePrinterSettings source, IMkStorablePrinterSettings target)
        {
            target.ContentStartHorizontalDelta = source.ContentStartHorizontalDelta;
            target.ContentStartVerticalDelta = source.ContentStartVerticalDelta;
            target.ContentStartVerticalDeltaOnFrontSide = source.ContentStartVerticalDeltaOnFrontSide;
            target.PrintSpeed = source.PrintSpeed;
            target.HeatValue = source.HeatValue;
            target.CutDepth = source.CutDepth;
            target.PrintLengthAdjustment = source.PrintLengthAdjustment;
        }

        private static string GetSettingsNameFor(int deviceId, int mediaDimensionId)
        {
            // The invariant culture keeps the digits of the name the same whatever the user's
            // culture, so a pair always maps to the same entry.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", deviceId, mediaDimensionId);
        }
    }
}
