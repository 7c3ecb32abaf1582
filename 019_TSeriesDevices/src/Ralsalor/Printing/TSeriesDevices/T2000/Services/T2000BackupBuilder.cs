/*
 * Gives the inherited backup builder a fixed header byte sequence and limits support to one device
 * id and device code pair, passing the checksum calculator on to the base.
 */
using Ralsalor.Core;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    /// <summary>
    /// Конструктор бэкапа принтера. Формат бэкапа см. в комментариях р-та <see cref="RalsalorBackupBuilder.BuildBackupFromStructure(IT2000PrinterBackupStructure)"/>
    /// </summary>
    public class T2000BackupBuilder : RalsalorBackupBuilder, IRalsalorBackupBuilder
    {
        /// <summary>
        /// Allocated once in the constructor; Header returns this same array on every read rather
        /// than a fresh copy.
        /// </summary>
        private readonly byte[] _headerBytes;

        /// <inheritdoc/>
        public T2000BackupBuilder(IRalsalorBackupChecksumCalculator backupChecksumCalculator)
            : base(backupChecksumCalculator)
        {
            _headerBytes = new byte[] { 0x12, 0x6B, 0xFF, 0x50, 0x54, 0x32, 0x30, 0x0A };
        }

        /// <inheritdoc/>
        public override bool IsSupported(int deviceId, int deviceCode)
        {
            // Both checks must pass, so a T2000 device id with any other device code is rejected.
            return deviceId == PrintersCodes.T2000 && deviceCode == DeviceCode.T2000;
        }

        /// <inheritdoc/>
        protected override byte[] Header
        {
            get { return _headerBytes; }
        }
    }
}
