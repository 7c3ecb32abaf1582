/*
 * Supplies the T1000 variant of the backup builder: it fixes the eight-byte header the base
 * builder uses and decides which device ids and codes it serves.
 */
namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    using Ralsalor.Core;
    using Ralsalor.Printing.TSeriesDevices.Services;
    using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

    /// <inheritdoc />
    public class T1000BackupBuilder : RalsalorBackupBuilder, IRalsalorBackupBuilder
    {
        #region Private Fields

        private readonly byte[] t1000Header;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public T1000BackupBuilder(IRalsalorBackupChecksumCalculator backupChecksumCalculator) : base(backupChecksumCalculator)
        {
            // Header returns this array itself, so every read within one builder shares the same
            // instance.
            this.t1000Header = new byte[]
            {
                0x12,
                0x6B,
                0xFF,
                0x4D,
                0x4B,
                0x33,
                0x30,
                0x0A
            };
        }

        #endregion

        #region Overrides of RalsalorBackupBuilder

        /// <inheritdoc />
        public override bool IsSupported(int deviceId, int deviceCode)
        {
            // A T1000 id is accepted only with the T1000 device code, but a T800 id is accepted
            // with any device code. For example, (T1000, T2000 code) fails, while (T800, T2000
            // code) matches.
            return (deviceId == PrintersCodes.T1000 && deviceCode == DeviceCode.T1000) || deviceId == PrintersCodes.T800;
        }

        #endregion

        #region Overrides of BackupBuilderBase

        /// <inheritdoc />
        protected override byte[] Header => this.t1000Header;

        #endregion
    }
}
