/*
 * Checks that ClipboardExcelDataProcessor splits pasted clipboard text into rows and each row's
 * cells into front and back lines, taking the cell separator from the current culture.
 */
using System.Globalization;
using System.Threading;
using Ralsalor.Core.Wrappers;
using Ralsalor.DataImport.Service;
using Xunit;

namespace Ralsalor.Tests.P034
{
    public class ClipboardExcelDataProcessorTests
    {
        [Fact]
        public void PastedCells_SplitIntoFrontAndBackLines_AtSectionSignAndBars()
        {
            // The thread's culture is saved here and restored in finally, so German settings don't
            // carry into later tests on this thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                // The clipboard's CSV text uses the list separator of the culture (";" here).
                var processor = new ClipboardExcelDataProcessor(new RegionalizationInfoWrapper());

                // The trailing CRLF makes no third row. A bar starts a new front line and § moves
                // the rest to the back lines; otherwise cells are joined, so B and C give BC and D
                // and E give DE.
                var data = processor.Process("A|B;C§D;E\r\nX;Y\r\n", 3, 7);

                Assert.Equal(3, data.MediaId);
                Assert.Equal(7, data.PrinterId);
                Assert.Equal(2, data.Rows.Count);
                Assert.Equal(new[] { "A", "BC" }, data.Rows[0].FrontLines);
                Assert.Equal(new[] { "DE" }, data.Rows[0].BackLines);
                Assert.Equal(new[] { "XY" }, data.Rows[1].FrontLines);
                // A row without § still has one back line, which is empty.
                Assert.Equal(new[] { "" }, data.Rows[1].BackLines);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
