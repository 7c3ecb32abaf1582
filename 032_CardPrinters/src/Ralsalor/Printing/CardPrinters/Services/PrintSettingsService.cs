/*
 * Stores the card offsets and the page number option as one serialized value in the program
 * settings, under a single parameter name with a context key built from the device and media
 * dimension ids. Loading reads the custom value, falls back to the default, deserializes it and
 * copies the three fields onto the caller's settings. Saving copies the same three fields into a
 * fresh object before serializing it. Reset hands the same key to the settings manager.
 */
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Services;
using System;
using System.Globalization;

namespace Ralsalor.Printing.CardPrinters.Services
{
    /// <summary>
    /// Card print dialog settings service: the card offsets and the page number option are stored
    /// per device and media dimension.
    /// </summary>
    public class PrintSettingsService : IPrintSettingsService
    {
        /// <summary>
        /// The device and media pair is told apart only by the context key, so changing this name
        /// means values saved under the old name are no longer read.
        /// </summary>
        private const string ParameterName = "Ralsalor.Printing.CardPrinters.Services.PrintSettingsService";
        private readonly IProgramSettingsManager _programSettingsManager;
        private readonly ISerializer _serializer;

        public PrintSettingsService(IProgramSettingsManager programSettingsManager, ISerializer serializer)
        {
            _programSettingsManager = programSettingsManager;
            _serializer = serializer;
        }

        /// <inheritdoc />
        public bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            // Any settings object of another type throws ArgumentException, and the message names
            // the type that was passed in.
            if (!(printDialogSettings is ICardPrinterStorablePrinterSettings settings))
            {
                throw new ArgumentException("method \"ApplyStoredSettingsTo\" should be called with IPrintDialogSettings of type: " + printDialogSettings.GetType().Name);
            }
            var context = GetContext(deviceId, mediaDimensionId);

            // A custom value wins over the default.
            var value = _programSettingsManager.GetCustomValue(ParameterName, context) ?? _programSettingsManager.GetDefaultValue(ParameterName, context);

            // The deserialized object only serves as a source: its three fields are copied onto
            // the caller's settings, which are then returned to the caller.
            ApplyTo(_serializer.Deserialize<CardPrinterStorablePrinterSettings>(value.Value), settings);
            // True means the applied values came from the default rather than a custom value.
            return value.IsDefault;
        }

        /// <inheritdoc />
        public void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            if (!(printDialogSettings is ICardPrinterStorablePrinterSettings settings))
            {
                throw new ArgumentException("method \"SaveSettingsFrom\" should be called with IPrintDialogSettings of type: " + printDialogSettings.GetType().Name);
            }

            // Copied into a fresh object, so only the stored values are serialized.
            var storablePrinterSettings = new CardPrinterStorablePrinterSettings();
            ApplyTo(settings, storablePrinterSettings);
            // This uses the same parameter name and context key that ApplyStoredSettingsTo reads,
            // so a later load for the same ids finds this value.
            _programSettingsManager.SaveValue(ParameterName, GetContext(deviceId, mediaDimensionId), _serializer.Serialize(storablePrinterSettings));
        }

        public void ResetToDefault(int deviceId, int mediaDimensionId)
        {
            // The reset is keyed by the same context, so it concerns only the device and media
            // dimension pair given.
            _programSettingsManager.ResetToDefault(ParameterName, GetContext(deviceId, mediaDimensionId));
        }

        /// <summary>
        /// Copies exactly the three stored fields. On load, data flows from the deserialized object
        /// to the dialog settings. On save, it flows from the dialog settings to a fresh object.
        /// </summary>
        private static void ApplyTo(ICardPrinterStorablePrinterSettings source, ICardPrinterStorablePrinterSettings target)
        {
            target.CardLeftOffset = source.CardLeftOffset;
            target.CardTopOffset = source.CardTopOffset;
            target.IncludePageNumber = source.IncludePageNumber;
        }

        /// <summary>
        /// The key is deviceId_mediaDimensionId, e.g. "5_17".
        /// </summary>
        private static string GetContext(int deviceId, int mediaDimensionId)
        {
            // Invariant culture keeps the number formatting the same under any UI culture, so the
            // key does not change with the user's language.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", deviceId, mediaDimensionId);
        }
    }
}
