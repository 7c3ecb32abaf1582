/*
 * Draws a stored 16 by 8 one-bit image through the registered image renderer into a 40 by 40 cell
 * and counts the dark pixels. The rows are compressed with the container's own compressor, so the
 * renderer gets the stored form. Top-left alignment and the counts pin down that only the clear
 * bits become ink and that the image is not scaled.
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
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities;
using Xunit;

namespace Ralsalor.Tests.P024
{
    public class ImageRenderingTests
    {
        [Fact]
        public void StoredOneBitImage_IsDrawnWithItsClearBitsAsInk()
        {
            var container = RenderingContainer.Create();
            // 16 x 8 pixels, rows padded to 4 bytes: clear bits (left half) are ink, set bits
            // background.
            var rows = Enumerable.Range(0, 8).SelectMany(_ => new byte[] { 0x00, 0xFF, 0, 0 }).ToArray();
            // Each 4-byte row holds 0x00 for pixels 0 to 7, 0xFF for pixels 8 to 15, and two
            // padding bytes.
            var image = new ImageSettings
            {
                Id = Guid.NewGuid(), RowSpan = 1, ColSpan = 1, Alignment = Alignment.Left, VAlignment = VAlignment.Top,
                ImageWidth = 16, ImageHeight = 8, ImageData = container.Resolve<IImageCompressor>().Compress(rows)
            };
            // A single 40 by 40 cell, larger than the image.
            var grid = new MarkerGridDimension(new[] { new ICellDimension[] { new CellDimension(40, 40, 0, 0) } },
                new List<int> { 40 }, new List<int> { 40 }, 0);
            var factory = container.Resolve<IGraphicsFactory<Bitmap>>();

            var canvas = factory.CreateCanvas(40, 40, 300);
            using (var graphics = factory.CreateGraphics(canvas))
            {
                // Single requires exactly one renderer to claim the image settings. No marker data
                // is needed, because the image travels in its settings.
                container.Resolve<IGridComponentRenderer[]>().Single(r => r.IsSupported(image))
                    .Render(graphics, image, new List<IGridComponentSettings> { image }, grid, new List<IMarkerData>(), new TestMediaSettings(), false);
            }

            // Every pixel of the canvas is scanned for ink.
            var ink = (from x in Enumerable.Range(0, 40) from y in Enumerable.Range(0, 40)
                       where RenderingContainer.IsDark(canvas.GetPixel(x, y)) select new Point(x, y)).ToList();
            // Eight clear bits per row times eight rows gives 64 ink pixels. Any more or fewer
            // means scaling, or set bits drawn as ink.
            Assert.Equal(64, ink.Count);
            // The ink spans exactly 8 columns, the left half of the image.
            Assert.Equal(8, ink.Max(p => p.X) - ink.Min(p => p.X) + 1);
        }
    }
}
