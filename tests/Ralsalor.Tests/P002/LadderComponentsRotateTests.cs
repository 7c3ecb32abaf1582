/*
 * Builds a one-column grid with a 40-high cell above a 60-high cell and places a text box framed
 * on all four sides in each. It then runs LadderComponentsRotateService over both boxes.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Models;
using Ralsalor.Printing.MkSeriesDevices.Services;
using Xunit;

namespace Ralsalor.Tests.P002
{
    /// <summary>
    /// The MK ladder back side as 022's frame pre-refresh service turns it through the module's
    /// LadderComponentsRotateService.
    /// </summary>
    public class LadderComponentsRotateTests
    {
        /// <summary>
        /// The area of the back side, given both to Rotate and to each cell.
        /// </summary>
        private const int Back = 1;

        [Fact]
        public void LadderBackSide_WithTheLastBlockAtTheColumnEnd_IsTurnedAndKeepsTheInnerFrame()
        {
            var upper = Cell(0, 0);
            var lower = Cell(1, 1);
            var grid = new MarkerGridDimension(
                new[] { new ICellDimension[] { new CellDimension(100, 40, 0, 0) }, new ICellDimension[] { new CellDimension(100, 60, 40, 0) } },
                new List<int> { 100 }, new List<int> { 40, 60 }, 0);

            new LadderComponentsRotateService().Rotate(grid, new List<IComponentSettings> { upper, lower }, Back);

            // Only the sides where the two boxes meet keep their line: the upper box keeps its
            // bottom and the lower box keeps its top.
            Assert.Equal((FrameLineType.None, FrameLineType.Solid), (upper.CellFeatures.Top.Type, upper.CellFeatures.Bottom.Type));
            Assert.Equal((FrameLineType.Solid, FrameLineType.None), (lower.CellFeatures.Top.Type, lower.CellFeatures.Bottom.Type));
        }

        /// <summary>
        /// Every side starts as Solid, so any None found after rotation was set by the service.
        /// </summary>
        private static TextBoxSettings Cell(int row, int locus)
        {
            var cell = new TextBoxSettings { Row = row, Col = 0, RowSpan = 1, ColSpan = 1, Area = Back, Locus = locus };
            foreach (var side in new[] { cell.CellFeatures.Left, cell.CellFeatures.Top, cell.CellFeatures.Right, cell.CellFeatures.Bottom })
            {
                side.Type = FrameLineType.Solid;
            }
            return cell;
        }
    }
}
