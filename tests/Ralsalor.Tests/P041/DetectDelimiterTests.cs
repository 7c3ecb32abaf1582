/*
 * Checks which delimiter DetectDelimiterService picks for sample text.
 */
using Norbeza.Infrastructure.DataImport.Services;
using Xunit;

namespace Ralsalor.Tests.P041
{
    public class DetectDelimiterTests
    {
        [Theory]
        [InlineData("Name\tCode;x\nA\t1;y", '\t')]
        [InlineData("Name;Code,Extra\nA;1,2", ';')]
        [InlineData("\"Smith; J\",7\n\"Doe; K\",8", ',')]
        [InlineData("", '\t')]
        public void DelimiterIsTheFirstThatSplitsEveryLineAlike_QuotedTextIgnored(string content, char expected)
        {
            var service = new DetectDelimiterService(new ParseDelimiterService());

            Assert.Equal(expected, service.DetectFor(content));
        }
    }
}
