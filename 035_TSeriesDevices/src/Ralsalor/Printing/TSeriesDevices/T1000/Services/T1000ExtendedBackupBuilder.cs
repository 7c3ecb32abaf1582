/*
 * Builds backup files for the T1000 XL only, accepting device id T1000 together with device code
 * T1000XL. It gives the shared builder a fixed eight-byte header and tells it where page data
 * begins in each raw page response.
 */
using Ralsalor.Core;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.Services.PrinterBackup;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    public class T1000ExtendedBackupBuilder : RalsalorBackupBuilder, IRalsalorBackupBuilder
    {
        private readonly byte[] _header;

        public T1000ExtendedBackupBuilder(IRalsalorBackupChecksumCalculator backupChecksumCalculator) : base(backupChecksumCalculator)
        {
            _header = new byte[]
            {
                0x12,
                0x6B,
                0xFF,
                0x4D,
                0x4B,
                0x34,
                0x30,
                0x0A,
            };
        }

        public override bool IsSupported(int deviceId, int deviceCode)
        {
            return deviceId == PrintersCodes.T1000 && deviceCode == DeviceCode.T1000XL;
        }

        public override void AddPage(byte[] response)
        {
            // Worked example: a 39-byte backup response from T1000ExtendedBackupManager, less
            // these 7 bytes, leaves 32, the data field size the manager base passes to Initialize.
            const int payloadStart = 7;

            AddPageInternal(response, payloadStart);
        }

        protected override byte[] Header => _header;
    }
}
