/*
 * Checks the byte encoding and reply parsing of the T-series command service base through a
 * minimal subclass. The subclass fills in the font size map, the media id, the auto-size command
 * and symbol conversion. One test traces text, print and font size commands and parses system and
 * memory replies. The other checks that a reply with the wrong command byte, and a character
 * without a device symbol, are both refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.Printing;
using Ralsalor.Printers.TSeries;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printers.TSeries.Services;
using Xunit;

namespace Ralsalor.Tests.P010
{
    public class NativeCommandsTests
    {
        // The model-specific parts (media ids, status replies) belong to the T1000/T2000 services;
        // only what the shared base calls is filled in here.
        private class Commands : PrinterNativeCommandsServiceBase
        {
            private readonly IUnicodeSymbolConverter _converter = new RalsalorUnicodeSymbolConverter();
            /// <summary>
            /// Keys are sizes after any width scaling, which is why the test looks up 2.0 but
            /// expects the 8.0 entry.
            /// </summary>
            protected override IDictionary<decimal, byte> CharSizeMap { get; } = new Dictionary<decimal, byte> { { 2.0m, 0x30 }, { 8.0m, 0x31 } };
            /// <summary>
            /// The second byte is 0x02 for transparent media and 0x03 otherwise; the print command
            /// test expects 0x02 for the code HSQ.
            /// </summary>
            protected override byte[] MediaCodeToPrinterMediaId(string mediaCode, bool isTransparent) => new byte[] { 0x01, isTransparent ? (byte)0x02 : (byte)0x03 };
            public override IList<byte> StatusInformationCommand => throw new NotSupportedException();
            public override IList<byte> ErrorInformationCommand => throw new NotSupportedException();
            public override StatusInformation ParseStatusInformation(IList<byte> response) => throw new NotSupportedException();
            public override ErrorCode ParseErrorInformation(IList<byte> response) => throw new NotSupportedException();
            protected override byte[] AutoSizeMarkerCommand(MarginMode marginMode, Alignment alignment) => new byte[] { 0x1B, 0x59 };
            /// <summary>
            /// Delegates to the real converter, whose output the LineTextCommand assertions depend
            /// on.
            /// </summary>
            public override byte[] ConvertToRalsalor(char character) => _converter.ConvertToRalsalor(character);
        }

        [Fact]
        public void CommandsAreEncoded_AndSystemAndMemoryRepliesParsed()
        {
            var service = new Commands();

            // Non-ASCII characters go out as ESC J '1' with the device's two-byte symbol address.
            Assert.Equal(new byte[] { (byte)'A', 0x1B, 0x4A, 0x31, 0x02, 0x33, 0x00 }, service.LineTextCommand("Ał"));
            // A media code ending in Q prints on clear tube: reverse is switched off before ESC I.
            Assert.Equal(new byte[] { 0x1B, 0x4A, 0x30, 0x35, 0x30, 0x00, 0x1B, 0x49, 0x01, 0x02, (byte)'0', (byte)'3' },
                         service.PrintCommand("HSQ", 1, 3));
            // Proportional widths look up four times the size.
            Assert.Equal(0x31, service.FontSizeCommand(2.0m, FontWidth.Standard)[2]);

            var system = service.ParseSystemInformation(new byte[] { 0x1B, 0x61, (byte)'2', (byte)'5', (byte)'E', (byte)'U', (byte)'1', (byte)'0', (byte)'2', 0x00 });
            Assert.Equal((DeviceCode.T1000, "EU", 102), (system.DeviceCode, system.CountryCode, system.RomVersion));

            var reply = new List<byte> { 0x1B, 0x6A, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            reply.AddRange(new byte[] { 0, 0, 1, 0, 0, 0, 0, 16, 0, 0, 2, 0, 0, 0, 0, 32 });
            // The header 0x1B 0x6A, ten directory counts and sixteen further bytes make up the
            // reply this parser accepts in the test.
            var memory = service.ParseMemorySpaceInformation(reply);
            Assert.Equal(Enumerable.Range(1, 10), memory.FilesInDirs);
            Assert.Equal((1024, 64, 2048, 128), (memory.MemoryFree, memory.StorageFree, memory.MemoryLimit, memory.StorageLimit));
        }

        [Fact]
        public void ReplyOfWrongShape_AndCharacterWithoutSymbol_AreRefused()
        {
            var service = new Commands();

            // Same length as the accepted system reply, but with 0x62 where that reply had 0x61;
            // the FormatException comes wrapped in an ApiException.
            var error = Assert.Throws<ApiException>(() => service.ParseSystemInformation(new byte[] { 0x1B, 0x62, 0, 0, 0, 0, 0, 0, 0, 0 }));
            Assert.IsType<FormatException>(error.InnerException);
            Assert.Throws<NotSupportedException>(() => service.LineTextCommand("\u4E2D"));
        }
    }
}
