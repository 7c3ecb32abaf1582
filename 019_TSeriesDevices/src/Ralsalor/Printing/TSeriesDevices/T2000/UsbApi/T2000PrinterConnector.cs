using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.TSeriesDevices.UsbApi;
using Ralsalor.Printing.Usb;
using System.Globalization;
using System.Text;

namespace Ralsalor.Printing.TSeriesDevices.T2000.UsbApi
{
    /// <summary>
    /// USB connector for the T2000 that matches each response to its request by the first two
    /// bytes.
    /// </summary>
    public class T2000PrinterConnector : RalsalorPrinterConnector, IT2000PrinterConnector
    {
        public T2000PrinterConnector(INativeFileAccessWrapper nativeFileAccessWrapper, ITaskFactoryWrapper taskFactoryWrapper, IPrinterConnectorTaskManagerService printerControllerTaskManagerService)
            : base(nativeFileAccessWrapper, taskFactoryWrapper, printerControllerTaskManagerService)
        {
            // -1 marks the device code as unknown until it is set; Clean restores it.
            DeviceCode = -1;
        }

        protected override int ReadBufferSize => 1032;

        #region Protected methods

        /// <summary>
        /// Keeps reading until a buffer starts with the two expected bytes, dropping other packets;
        /// stops when a read returns 0. Returns the last amount read, so a 0 means no matching
        /// answer was found.
        /// </summary>
        private int ReadToRalsalor(byte[] readBuffer, int readLength, byte first, byte second)
        {
            lock (Locker)
            {
                int amount = -1;
                bool flag = false;
                while (!flag && amount != 0)
                {
                    amount = ReadToBuffer(readBuffer, readLength);
                    // Needs at least two bytes in the buffer.
                    flag = readBuffer[0] == first && readBuffer[1] == second;
                }
                return amount;
            }
        }

        protected override byte[] SendAndReadInternal(byte[] sendBuffer, int minReadAmount, int maxReadAmount)
        {
            lock (Locker)
            {
                // An empty send buffer means nothing is written and only the "ST" status answer of
                // 20 bytes is read.
                return sendBuffer.Length == 0
                    ? GetLastRomBackupDataTransactionStatus(20) /* GetLastRomBackupDataTransactionStatusInternal pretpostavlja 20 jer je on dio backup fajl client komponente, a ne core-a */
                    : GetSendWithAnswerFromPrinterBuffer(sendBuffer, minReadAmount);
            }
        }

        private byte[] GetSendWithAnswerFromPrinterBuffer(byte[] sendBuffer, int minReadAmount)
        {
            //Šalje se na printer
            int sendAmount = SendInternal(sendBuffer, 0, sendBuffer.Length);
            //Obrađuje sa cije obavještenje o grešci ako nije napisano sve

            if (sendAmount != sendBuffer.Length)
                throw new Core.Printing.ApiException(string.Format(CultureInfo.InvariantCulture, "Failed to write! Written {0} out of {1}", sendAmount, sendBuffer.Length));

            //Čita se odgovor od printera
            var readBuffer = new byte[minReadAmount];
            // The printer's answer starts with the same two bytes as the command, so the request
            // needs at least two bytes.
            int readingAmount = ReadToRalsalor(readBuffer, minReadAmount, sendBuffer[0], sendBuffer[1]);

            //Obrađuje se čitanje i ispisuje poruka o grešci ako se nije pročitalo kako treba
            if (readingAmount != minReadAmount)
                throw new Core.Printing.ApiException(string.Format(CultureInfo.InvariantCulture, "Failed to read! Read {0} out of {1}", readingAmount, minReadAmount));

            return readBuffer;
        }

        /// <summary>
        /// Dohvaća status zadnje transakcije vezane uz čitanje i pisanje rom backup podataka.
        /// <para></para>
        /// Parametar <b>readBufferLength</b> je uvijek konstantnog iznosa i to je kod GetLastRomBackupDataTransactionStatus.HeaderSize.
        /// <para></para>
        /// private const int HeaderSize = 20;
        /// <para></para>
        /// Ako readBufferLength postane promjenjiv iznos onda je potrebno prilagoditi metode koje na kraju koriste metodu za provjeru uspjeha.
        /// </summary>
        private byte[] GetLastRomBackupDataTransactionStatus(int readBufferLength)
        {
            var readBuffer = new byte[readBufferLength];
            int amount = ReadToRalsalor(readBuffer, readBufferLength, Encoding.ASCII.GetBytes("ST")[0], Encoding.ASCII.GetBytes("ST")[1]);

            if (amount != readBufferLength)
                throw new Core.Printing.ApiException(string.Format(CultureInfo.InvariantCulture, "Failed to read! Read {0} out of {1}", amount, readBufferLength));

            return readBuffer;
        }

        /// <summary>
        /// Returns false only for a 20-byte read, not expected to be 20, that begins with "ST"
        /// followed by "S".
        /// </summary>
        protected override bool AssertReadValueIsValid(int read, int expected, byte[] data)
        {
            if (read != 20)
                return true;

            if (expected == 20)
                return true;

            if (ReadBuffer[0] != Encoding.ASCII.GetBytes("ST")[0])
                return true;

            if (ReadBuffer[1] != Encoding.ASCII.GetBytes("ST")[1])
                return true;

            return ReadBuffer[2] != Encoding.ASCII.GetBytes("SS")[0];
        }

        #endregion Protected methods

        #region Public properties, methods

        public int RomVersion { get; set; }

        public int DeviceCode { get; set; }

        public int BackupPageSize { get; set; }

        public int BackupFormatVersion { get; set; }

        /// <summary>
        /// Resets the device code so a reused connector does not keep the previous device's code.
        /// </summary>
        public override void Clean()
        {
            base.Clean();
            DeviceCode = -1;
        }

        #endregion Public methods
    }
}
