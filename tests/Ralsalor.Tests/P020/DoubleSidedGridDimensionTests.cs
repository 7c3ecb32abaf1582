/*
 * Builds a double-sided marker frame with one row of two columns on the front and one row of three
 * columns on the back, and puts one text box in each cell. The calculator is resolved from the
 * container by its class name. The test checks that each side splits the same printable width into
 * equal columns, and that the back's cells are laid out from the far end.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Prism.Events;
using Prism.Ioc;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Markers.Double;
using Ralsalor.Markers.Double.MarkerComponents;
using Ralsalor.Markers.Double.Navigator;
using Ralsalor.Tests.P024;
using Xunit;

namespace Ralsalor.Tests.P020
{
    public class DoubleSidedGridDimensionTests
    {
        [Fact]
        public void DoubleSidedMarker_GetsFrontAndRotatedBackGrids()
        {
            var container = RenderingContainer.Create();
            // The module registers the double-sided calculator under its class name, which the
            // Resolve call below uses.
            new DoubleSidedMarkersModule(new EventAggregator()).RegisterTypes(container);
            // Front: one row of two columns; back: one row of three columns.
            var grid = new DoubleSideComponentSettingsGridBuilder().Build(1, 2, 1, 3);
            var frame = new DoubleSidedMarkerFrameSettingsFactory().Build(40, 1, 1, grid);
            var components = new List<IComponentSettings> { frame };
            // Area 0 gets columns 0 and 1 and area 1 gets columns 0 to 2, matching the front and
            // back column counts of the grid.
            foreach (var (area, column) in new[] { (0, 0), (0, 1), (1, 0), (1, 1), (1, 2) })
            {
                components.Add(new TextBoxSettings { Id = Guid.NewGuid(), Area = area, Col = column, RowSpan = 1, ColSpan = 1 });
            }

            var calculator = container.Resolve<IMarkerGridDimensionCalculator>(nameof(DoubleSidedMarkerGridDimensionCalculator));
            Assert.True(calculator.IsSupported(frame));
            var dimension = (IDoubleSideMarkerGridDimension)calculator.Calculate(12, components, new List<ITextModelBase>(), true, 0, RenderingContainer.Resolution);

            // 40 mm less both 1 mm margins at 12 dots per mm is 456 dots on each side.
            Assert.Equal(new[] { 228, 228 }, dimension.ColumnsDimension);
            // The back splits the same 456 dots into three columns of 152, where the front has two
            // of 228.
            Assert.Equal(new[] { 152, 152, 152 }, dimension.BackSide.ColumnsDimension);
            Assert.Equal(new[] { 120 }, dimension.BackSide.RowsDimension);
            // The front runs from the left margin; the rotated back runs from the far end.
            Assert.Equal(new[] { 12, 240 }, new[] { dimension.CellsDimension[0][0].Left, dimension.CellsDimension[0][1].Left });
            // The back runs in reverse: 12 + 456 - 152 = 316, then 316 - 152 = 164, then 12. The
            // front runs forward: 12, then 12 + 228 = 240.
            Assert.Equal(new[] { 316, 164, 12 }, new[] { dimension.BackSide.CellsDimension[0][0].Left, dimension.BackSide.CellsDimension[0][1].Left, dimension.BackSide.CellsDimension[0][2].Left });
        }
    }
}
