/*
 * Parses print range text into zero-based start and length pairs; text without numbers yields no
 * ranges.
 */
using System.Linq;
using Ralsalor.Printing.Services;
using Xunit;

namespace Ralsalor.Tests.P011
{
    public class PrintRangeServiceTests
    {
        private static (int, int)[] Parse(string text) =>
            new PrintRangeService().CreateRangeFor(false, false, text, null, null).Select(r => (r.StartIndex, r.Length)).ToArray();

        [Fact]
        public void ParsesOneBasedInclusiveRangesAndSingleNumbers()
        {
            // 1-3 gives start 0 and length 3, and 5 gives (4, 1). The letter in 10-L13 does not
            // stop the range 10 to 13, which gives (9, 4).
            Assert.Equal(new[] { (0, 3), (4, 1), (9, 4) }, Parse("1-3,5,10-L13"));
        }

        [Fact]
        public void RejectsTextWithoutNumbers()
        {
            Assert.Empty(Parse("a-b"));
            Assert.Empty(Parse(string.Empty));
        }
    }
}
