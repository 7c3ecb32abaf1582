/*
 * Checks the T1000 native command service at the byte level: the print, length-adjustment and
 * backup-request commands it builds, and how it parses status and error replies.
 */
using System;
using Ralsalor.Core.Printing;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Services;
using Xunit;

namespace Ralsalor.Tests.P029
{
    public class T1000NativeCommandsTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own service with the
        /// Unicode symbol converter.
        /// </summary>
        private readonly PrinterNativeCommandsService _service = new PrinterNativeCommandsService(new RalsalorUnicodeSymbolConverter());

        [Fact]
        public void PrintAndLengthCommands_CarryTwoDigitMediaId()
        {
            // Clear tube (negative colour) rewrites PHZF to the PHM family: "PHM20032" is id 21.
            Assert.Equal(new byte[] { 0x1B, 0x4A, 0x30, 0x35, 0x30, 0x00, 0x1B, 0x49, (byte)'2', (byte)'1', (byte)'0', (byte)'2' },
                         _service.PrintCommand("PHZF20032", -1, 2));
            // 501 + 1.25 * 100 = 626 = 0x0272, high byte first.
            Assert.Equal(new byte[] { 0x1B, 0x4F, (byte)'0', (byte)'5', 0x32, 0x02, 0x72 },
                         _service.PrintLengthAdjustment(1.25m, "PO-06", 1));
            // ESC d keeps the low 16 bits of the page, ESC k all 32.
            Assert.Equal(new byte[] { 0x1B, 0x64, 2, 0x23, 0x45 }, _service.FileSaveDataRequestCommand(BackupDataKinds.PrintFont, 0x12345));
            Assert.Equal(new byte[] { 0x1B, 0x6B, 2, 0x00, 0x01, 0x23, 0x45 }, _service.FileSaveExtendedDataRequestCommand(BackupDataKinds.MarkerData, 0x12345));
        }

        [Fact]
        public void StatusAndErrorReplies_AreParsed()
        {
            // Door open, no paper, ribbon present, print stopped, 7 markers, printing.
            var status = _service.ParseStatusInformation(new byte[] { 0x1B, 0x62, 1, 0, 1, 0, 7, 1, 1, 0 });
            // The tuple compares all six parsed fields at once, so a failure shows every value
            // side by side.
            Assert.Equal((true, true, false, true, 7, TSeriesPrinterState.Printing),
                         (status.IsEffective, status.IsBlack, status.IsLong, status.IsNormal, status.Amount, status.PrinterState));

            // A known error code is read into its ErrorCode value.
            Assert.Equal(ErrorCode.MediaJammed, _service.ParseErrorInformation(new byte[] { 0x1B, 0x63, 0x20, 0 }));
            // An unknown error code gets no default value: it surfaces as an ApiException wrapping
            // ArgumentOutOfRangeException.
            var error = Assert.Throws<ApiException>(() => _service.ParseErrorInformation(new byte[] { 0x1B, 0x63, 0x99, 0 }));
            Assert.IsType<ArgumentOutOfRangeException>(error.InnerException);
        }
    }
}
