/*
 * Lays out two text boxes side by side in a framed two-column marker, renders them and the frame
 * into a bitmap, and checks the pixels. The frame gives two equal column shares of a 40 mm width.
 * The single-sided grid calculator turns these into cell sizes, and the outer frame offset
 * enlarges the canvas and shifts the drawing. The text renderer draws each box, then the frame
 * renderer draws the cell lines. The asserts require a divider line between the cells and each
 * text centred in its own cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Prism.Ioc;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities;
using Xunit;

namespace Ralsalor.Tests.P024
{
    public class TextMarkerRenderingTests
    {
        [Fact]
        public void TextMarker_IsLaidOutInItsGridCellsAndFramed()
        {
            var container = RenderingContainer.Create();
            var resolution = RenderingContainer.Resolution;
            // Column shares 50 and 50 split the width evenly. The single row takes the full height
            // share of 100.
            var frame = new FrameSettings(new List<decimal> { 50, 50 }, new List<decimal> { 100 })
            {
                Width = 40, MarginLeftInMm = 1, MarginTopInMm = 1, ColumnsNumber = 2, RowsNumber = 1
            };
            var left = CreateTextBox(0);
            var right = CreateTextBox(1);
            var components = new List<IComponentSettings> { frame, left, right };
            var gridComponents = new List<IGridComponentSettings> { left, right };
            var markerData = new List<IMarkerData>
            {
                new MarkerData { Key = left.Id, Value = "L1" },
                new MarkerData { Key = right.Id, Value = "R22" }
            };

            // The calculator is resolved by its registration name. The first argument is 12, the
            // same as the resolution's dots per mm.
            var grid = container.Resolve<IMarkerGridDimensionCalculator>(nameof(SingleSidedMarkerGridDimensionCalculator))
                .Calculate(12, components, markerData.Select(d => (ITextModelBase)new TextModel(d.Value)).ToList(), false, 0, resolution);

            // 40 mm less both 1 mm margins at 12 dots per mm, split in half.
            Assert.Equal(new[] { 228, 228 }, grid.ColumnsDimension);
            // As the thermal printing joins it: the canvas holds the grid plus the outer frame
            // lines, and positions are taken relative to the media margins.
            var offset = container.Resolve<IOuterFrameOffsetCalculator>().CalculateFor(gridComponents, 0, resolution);
            // 12 dots is 1 mm at 12 dots per mm.
            var media = new TestMediaSettings { MarginLeft = 12, MarginTop = 12 };
            var factory = container.Resolve<IGraphicsFactory<Bitmap>>();
            // 456 is the two 228-dot columns. The offsets add room for the outer frame lines on
            // every side.
            var canvas = factory.CreateCanvas(456 + (float)(offset.Left + offset.Right), grid.RowsDimension[0] + (float)(offset.Top + offset.Bottom), 300);
            using (var graphics = factory.CreateGraphics(canvas))
            {
                // The translation moves the grid origin inside the outer frame lines, so cell
                // coordinates start at the offset.
                graphics.TranslateTransform((double)offset.Left, (double)offset.Top);
                var renderer = container.Resolve<IGridComponentRenderer[]>().Single(r => r.IsSupported(left));
                // One renderer claimed the left box, and it draws both boxes since they share the
                // same settings type.
                foreach (var textBox in gridComponents)
                {
                    renderer.Render(graphics, textBox, gridComponents, grid, markerData, media, false);
                }

                // The frame is drawn after the text.
                container.Resolve<IFrameComponentRenderer>().Render(graphics, gridComponents, grid, 0, resolution);
            }

            // The casts drop any fraction of the offsets, giving whole pixel coordinates.
            var x0 = (int)offset.Left;
            var y0 = (int)offset.Top;
            var rowHeight = grid.RowsDimension[0];
            // The frame line between the cells runs the full row height.
            Assert.All(Enumerable.Range(y0 + 2, rowHeight - 4), y => Assert.True(IsInkNear(canvas, x0 + 228, y)));
            // Each text sits centred in its own cell, clear of the frame lines.
            AssertCentredInk(canvas, x0 + 4, x0 + 224, y0 + 4, y0 + rowHeight - 4);
            // The right cell is scanned from 232 to 452, 4 dots clear of the divider at 228 and of
            // the far edge at 456.
            AssertCentredInk(canvas, x0 + 232, x0 + 452, y0 + 4, y0 + rowHeight - 4);
        }

        /// <summary>
        /// Every side gets a 0.25 mm solid line, about 3 dots at 12 dots per mm.
        /// </summary>
        private static TextBoxSettings CreateTextBox(int column)
        {
            var solid = new CellSideFeatures(FrameLineType.Solid, 0.25m);
            return new TextBoxSettings
            {
                Id = Guid.NewGuid(), Col = column, RowSpan = 1, ColSpan = 1, FontSize = 4, FontFamily = "DejaVu Sans",
                Alignment = Alignment.Center, VAlignment = VAlignment.Center,
                CellFeatures = new CellFeatures { Left = solid, Right = solid, Top = solid, Bottom = solid }
            };
        }

        /// <summary>
        /// Checks the five pixels from x − 2 to x + 2 in row y, so a line a few dots off the
        /// expected x still counts.
        /// </summary>
        private static bool IsInkNear(Bitmap bitmap, int x, int y)
        {
            return Enumerable.Range(x - 2, 5).Any(px => RenderingContainer.IsDark(bitmap.GetPixel(px, y)));
        }

        /// <summary>
        /// Range(x0, x1 − x0) covers x0 to x1 − 1. The midpoint of the ink's horizontal extent must
        /// lie within 6 dots of the middle of the region. For the left cell (4 to 224, both shifted
        /// by the offset), that middle is 114 past the offset.
        /// </summary>
        private static void AssertCentredInk(Bitmap bitmap, int x0, int x1, int y0, int y1)
        {
            var ink = (from x in Enumerable.Range(x0, x1 - x0)
                       from y in Enumerable.Range(y0, y1 - y0)
                       where RenderingContainer.IsDark(bitmap.GetPixel(x, y))
                       select new Point(x, y)).ToList();

            // An empty cell fails here, before Min and Max would throw on an empty list.
            Assert.NotEmpty(ink);
            var inkCentre = (ink.Min(p => p.X) + ink.Max(p => p.X)) / 2.0;
            Assert.InRange(inkCentre, (x0 + x1) / 2.0 - 6, (x0 + x1) / 2.0 + 6);
        }
    }
}
