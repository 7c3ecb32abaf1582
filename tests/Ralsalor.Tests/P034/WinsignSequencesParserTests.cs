/*
 * Tests WinsignSequencesParser.Parse, built with the real sequence generator and helper, on short
 * Winsign sequence strings. The theory checks that a font block sets the family, the size, the
 * B/I/U flags and the alignment digit. The fact checks that a sequence without a font block still
 * yields its text.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.DataImport.Service;
using Ralsalor.NavigatorPane.Service;
using Xunit;

namespace Ralsalor.Tests.P034
{
    public class WinsignSequencesParserTests
    {
        [Theory]
        [InlineData("1BIU", Alignment.Left, true, true, true)]
        [InlineData("2I", Alignment.Right, false, true, false)]
        [InlineData("3BU", Alignment.Center, true, false, true)]
        public void FontBlock_GivesFamilySizeStyleAndAlignment(string format, Alignment alignment, bool bold, bool italic, bool underline)
        {
            var parser = new WinsignSequencesParser(new SequenceGeneratorService(), new WinsignSequencesParserHelper());

            // '4', the name's length and name, then '1', the size in tenths and the format.
            var data = parser.Parse("40005Arial10120" + format + "10002AB");

            Assert.Equal("Arial", data.FontFamily);
            // The size "0120" is in tenths: 120 / 10 = 12.
            Assert.Equal(12m, data.FontSize);
            // The digit before the letters chooses the alignment: 1 Left, 2 Right, 3 Center in
            // these cases.
            Assert.Equal(alignment, data.Alignment);
            Assert.Equal(bold, data.Bold);
            Assert.Equal(italic, data.Italic);
            Assert.Equal(underline, data.Underline);
            // The text after the font block yields exactly one data item with exactly one part.
            Assert.Equal("AB", Assert.Single(Assert.Single(data.Data).Parts));
        }

        [Fact]
        public void SequenceWithoutFontBlock_StillGivesItsText()
        {
            var parser = new WinsignSequencesParser(new SequenceGeneratorService(), new WinsignSequencesParserHelper());

            var data = parser.Parse("10002AB");

            Assert.Equal("AB", Assert.Single(Assert.Single(data.Data).Parts));
        }
    }
}
