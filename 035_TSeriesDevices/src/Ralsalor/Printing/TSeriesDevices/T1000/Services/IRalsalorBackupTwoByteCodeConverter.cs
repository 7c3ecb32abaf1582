using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    /// <summary>
    ///     Converts 2 byte codes for TF format based backup files.
    ///     T1000A device has two byte codes for all device related code pricing's.
    ///     This device code convertor is useful for converting 2 byte code information between devices.
    /// </summary>
    public interface IRalsalorBackupTwoByteCodeConverter
    {
        /// <summary>
        ///     Determines if device code conversion is required for the sourceDeviceCode.
        /// </summary>
        /// <param name="sourceDeviceCode">Device code of the device where backup file is created.</param>
        /// <param name="targetDeviceCode">Device code of the device where backup file will be loaded.</param>
        /// <returns>True if conversion is required. False otherwise.</returns>
        bool IsRequired(int sourceDeviceCode, int targetDeviceCode);

        /// <summary>
        ///     Converts the two byte code information of a backup tf items.
        /// </summary>
        /// <param name="backup">Backup file to convert.</param>
        void Convert(IRalsalorBackup backup);
    }
}
