/*
 * Checks the byte sequences PrinterNativeCommandsService builds for T2000 media settings, and the
 * replies it parses. Commands are compared byte for byte with expected arrays. The replies are
 * built by hand: a 20-byte status frame and an 8-byte storage reply. They are parsed into status,
 * error and storage values, and an unrecognised frame is refused with an exception.
 */
using System;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.Printing;
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Services;
using Xunit;

namespace Ralsalor.Tests.P033
{
    public class T2000NativeCommandsTests
    {
        private readonly PrinterNativeCommandsService _service = new PrinterNativeCommandsService(new RalsalorUnicodeSymbolConverter());

        [Fact]
        public void MediaSettings_CarryTwoByteMediaId()
        {
            // ESC O, media id of "PO-06" (09 28), sub-command, value high byte first.
            Assert.Equal(new byte[] { 0x1B, 0x4F, 0x09, 0x28, (byte)'C', 0x00, 50 },
                         _service.PrintLengthAdjustmentDesignated(-2.5m, LengthAdjustmentModes.Millimeters, "PO-06", 1));
            // Percentage mode uses sub-command G where millimetres use C, with the same two-byte
            // media id before it.
            Assert.Equal(new byte[] { 0x1B, 0x4F, 0x09, 0x28, (byte)'G', 0x02, 0x8A },
                         _service.PrintLengthAdjustmentDesignated(1.5m, LengthAdjustmentModes.Percentage, "PO-06", 1));
            // Clear tube (negative colour) rewrites PHZ to the PHM family.
            Assert.Equal(new byte[] { 0x1B, 0x4F, 0x0B, 0x30, 0x35, (byte)'3', 0x00 }, _service.PrintDensityCommand(3, "PHZ20048", -1));
            // PP+100 takes the special half cut '2', PP+046 the plain '0'.
            Assert.Equal((byte)'2', _service.HalfCutCommand("PP+100", MarkerSeparator.SpaceNoLine)[3]);
            Assert.Equal((byte)'0', _service.HalfCutCommand("PP+046", MarkerSeparator.SpaceNoLine)[3]);
            // PP+090 takes the special half cut '2' as well.
            Assert.Equal((byte)'2', _service.HalfCutCommand("PP+090", MarkerSeparator.SpaceNoLine)[3]);
        }

        [Fact]
        public void StsFrame_GivesStatusAndError_OtherRepliesAreRefused()
        {
            // STS fills offsets 0 to 2 and offsets 3 and 4 stay zero; bytes from offset 13 on are
            // left at zero too.
            var frame = new byte[20];
            "STS".Select(c => (byte)c).ToArray().CopyTo(frame, 0);
            new byte[] { 1, 0, 0, 1, 42, 1, 3, 0x21 }.CopyTo(frame, 5);

            var status = _service.ParseStatusInformation(frame);
            Assert.Equal((true, false, false, true, 42, TSeriesPrinterState.Printing, PrinterVersion.T2000),
                         (status.IsEffective, status.IsBlack, status.IsLong, status.IsNormal, status.Amount, status.PrinterState, status.PrinterVersion));
            // The same frame is parsed a second time, now for its error code.
            Assert.Equal(ErrorCode.CoverOpen, _service.ParseErrorInformation(frame));

            // Overwriting the first letter of STS makes the frame unrecognised; the parser wraps
            // the resulting FormatException in an ApiException.
            frame[0] = 0x1B;
            var error = Assert.Throws<ApiException>(() => _service.ParseErrorInformation(frame));
            Assert.IsType<FormatException>(error.InnerException);
        }

        [Fact]
        public void StorageInformationReply_IsParsed()
        {
            // The page size bytes 0x04, 0x00 are read high byte first, giving 1024.
            var info = _service.ParseFileStorageDataManagementInformation(new byte[] { 0x1B, 0x70, 1, 0, 0x04, 0x00, 0x00, 0x02 });
            Assert.Equal((true, 1024, 2), (info.ExecutionResult, info.PageSize, info.FormatVersion));
        }
    }
}
