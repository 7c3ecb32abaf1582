namespace Ralsalor.Database.Core.Services
{
    /// <summary>
    /// Stores one default printer per pair of media and device id, so the same media can have
    /// different defaults on different devices. The printer is kept as its identifier string, not
    /// as an object.
    /// </summary>
    public interface IDefaultPrinterSettingsManager
    {
        /// <summary>
        /// Saves the user's default printer for the combination of media type and device.
        /// </summary>
        /// <param name="mediaId">(Media.Id)</param>
        /// <param name="deviceId">(Device.Id)</param>
        /// <param name="printerUniqueIdentifier">See Printer.GetUniqueIdentifier.</param>
        void Save(int mediaId, int deviceId, string printerUniqueIdentifier);

        /// <summary>
        /// Returns the unique identifier for the printer that was last selected for the given combination of media and device.
        /// </summary>
        /// <param name="mediaId">(Media.Id)</param>
        /// <param name="deviceId">(Device.Id)</param>
        string GetDefaultPrinterFor(int mediaId, int deviceId);
    }
}
