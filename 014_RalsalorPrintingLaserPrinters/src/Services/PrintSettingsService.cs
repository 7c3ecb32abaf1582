/*
 * Stores and restores the laser dialog's sheet offsets through the program settings manager. Each
 * value is serialized under one fixed parameter name, with a context key built from the device and
 * media dimension ids. ApplyStoredSettingsTo reads the custom value, or the default when none is
 * stored, and copies the offsets onto the dialog settings. SaveSettingsFrom serializes a new
 * object holding the offsets, and ResetToDefault resets the value for the same key.
 */
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Services;
using System;
using System.Globalization;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <summary>
    ///     Laser print dialog settings service.
    /// </summary>
    public class PrintSettingsService : IPrintSettingsService
    {
        #region Private fields

        /// <summary>
        /// Shared by all device and media pairs; only the context string tells them apart.
        /// </summary>
        private const string ParameterName = "Ralsalor.Printing.LaserPrinters.Services.PrintSettingsService";
        private readonly IProgramSettingsManager _programSettingsManager;
        private readonly ISerializer _serializer;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates instance of <see cref="PrintSettingsService"/> with concreate parameters.
        /// </summary>
        /// <param name="programSettingsManager">Program settings manager.</param>
        /// <param name="serializer">Serializer.</param>
        public PrintSettingsService(IProgramSettingsManager programSettingsManager, ISerializer serializer)
        {
            _programSettingsManager = programSettingsManager;
            _serializer = serializer;
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            var settings = printDialogSettings as ILaserPrinterStorablePrinterSettings;
            if (settings == null)
            {
                // Settings of any other type are rejected before any stored value is read.
                throw new ArgumentException("method \"ApplyStoredSettingsTo\" should be called with IPrintDialogSettings of type: " + printDialogSettings.GetType().Name);
            }
            var contextString = GetContext(deviceId, mediaDimensionId);

            // The custom value wins, and the default is read only when no custom value is stored
            // for this context.
            var value = _programSettingsManager.GetCustomValue(ParameterName, contextString) ?? _programSettingsManager.GetDefaultValue(ParameterName, contextString);

            var storedSettings = _serializer.Deserialize<LaserPrinterStorablePrinterSettings>(value.Value);
            ApplyTo(storedSettings, settings);
            // Returns the IsDefault flag of the value that was applied.
            return value.IsDefault;
        }

        /// <summary>
        /// Only the two sheet offsets are copied. It is used in both directions: from stored to
        /// dialog settings when loading, and from dialog settings to a new object when saving.
        /// </summary>
        private static void ApplyTo(ILaserPrinterStorablePrinterSettings storedSettings, ILaserPrinterStorablePrinterSettings settings)
        {
            settings.SheetLeftOffset = storedSettings.SheetLeftOffset;
            settings.SheetTopOffset = storedSettings.SheetTopOffset;
        }

        /// <inheritdoc />
        public void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId)
        {
            var settings = printDialogSettings as ILaserPrinterStorablePrinterSettings;
            if (!(printDialogSettings is ILaserPrinterStorablePrinterSettings))
            {
                throw new ArgumentException("method \"ApplyStoredSettingsTo\" should be called with IPrintDialogSettings of type: " + printDialogSettings.GetType().Name);
            }
            var context = GetContext(deviceId, mediaDimensionId);

            // A new object is filled so that only the offsets are set on what gets serialized.
            var storablePrinterSettings = new LaserPrinterStorablePrinterSettings();
            ApplyTo(settings, storablePrinterSettings);
            var printServiceSettings = _serializer.Serialize(storablePrinterSettings);
            _programSettingsManager.SaveValue(ParameterName, context, printServiceSettings);
        }

        public void ResetToDefault(int deviceId, int mediaDimensionId)
        {
            _programSettingsManager.ResetToDefault(ParameterName, GetContext(deviceId, mediaDimensionId));
        }

        #endregion


        #region Private methods

        private static string GetContext(int deviceId, int mediaDimensionId)
        {
            // Invariant culture keeps the key the same in every locale; e.g. device 3 and
            // dimension 17 give 3_17.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", deviceId, mediaDimensionId);
        }


        #endregion
    }
}
