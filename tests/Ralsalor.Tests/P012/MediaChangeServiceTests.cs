/*
 * Checks which printers MediaChangeService handles, and how
 * MediaChangePrimerBase.GetSourceFrameInfo splits a grid's cells into a text area and extra areas.
 * The nested Primer subclass exposes that base method for area 1, and Cell builds text box
 * settings placed in area 1.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core;
using Ralsalor.Core.Services.MediaChangeServices;
using Xunit;

namespace Ralsalor.Tests.P012
{
    public class MediaChangeServiceTests
    {
        private class Primer : MediaChangePrimerBase
        {
            public static MediaChangerAreaInfo Info(IList<decimal> rows, IList<decimal> columns, IList<IGridComponentSettings> settings) =>
                GetSourceFrameInfo(1, rows, columns, settings);
        }

        private static IGridComponentSettings Cell(int locus, int row, int col) =>
            new TextBoxSettings { Locus = locus, Row = row, Col = col, Area = 1 };

        [Fact]
        public void OnlyTSeriesPrintersChangeMediaThroughThisService_WithoutAnUpdate()
        {
            var service = new MediaChangeService();

            Assert.True(service.IsSupported(PrintersCodes.T2000, null, null));
            Assert.False(service.IsSupported(PrintersCodes.Mk10, null, null));
            Assert.False(service.IsUpdateNeeded(null));
        }

        [Fact]
        public void SourceFrameInfo_TakesTheHighestLocusAsText_AndOrdersLociByColumnThenRow()
        {
            // Locus 1 sits at row 0 column 1, locus 3 on rows 1 and 2 of column 0, and locus 2 at
            // row 0 column 0.
            var settings = new List<IGridComponentSettings> { Cell(1, 0, 1), Cell(3, 1, 0), Cell(3, 2, 0), Cell(2, 0, 0) };

            var info = Primer.Info(new List<decimal> { 5m, 6m, 7m }, new List<decimal> { 10m, 20m }, settings);

            Assert.Equal(3, info.TextArea.Locus);
            // Locus 3 spans rows 1 and 2, so its row sizes are 6 and 7 from the list 5, 6, 7.
            Assert.Equal(new[] { 6m, 7m }, info.GetRowsFor(info.TextArea));
            Assert.Equal(new[] { 1, 2 }, new[] { info.Extras[0].Locus, info.Extras[1].Locus });
            Assert.Equal(new[] { 20m }, info.GetColumnsFor(info.Extras[0]));
            // Column 0 gives locus 2 (row 0) then locus 3 (row 1), and column 1 gives locus 1, so
            // the order is 2, 3, 1.
            Assert.Equal(new[] { 2, 3, 1 }, info.LocusOrder);
        }
    }
}
