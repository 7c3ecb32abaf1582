/*
 * Draws the marker grid outline used for on-screen previews. The class plugs into a shared page
 * renderer base. When asked for the matrix shape, it draws either one outer rectangle crossed by
 * row and column lines, or a separate rectangle per marker when any spacer is set. Every size
 * comes from a media dimension value, divided by ten and multiplied by the resolution's dots per
 * millimetre.
 */
using System.Collections.Generic;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Extensions;
using System.Drawing;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class FalconMarkersPagePreviewImageRenderer : FalconMarkersPageImageRendererBase, IFalconMarkersPageImageRenderer
    {
        private static readonly GraphicsPen previewGraphicsPen =
            new GraphicsPen(170, 170, 170, 4D);

        public FalconMarkersPagePreviewImageRenderer(
            IFalconMarkerContentImageService falconMarkerContentImageService,
            IGraphicsFactory<Bitmap> graphicsFactory,
                        IEnumerable<IMarkerGridDimensionCalculator> markerGridDimensionCalculators,
            IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IEnumerable<IMatrixLayoutService> matrixLayoutServices
            )
            : base(graphicsFactory,
                falconMarkerContentImageService, markerGridDimensionCalculators,
                printingTemplateValueRefreshService, matrixLayoutServices)
        {
        }

        /// <summary>
        /// Only the marker data preview output is accepted. FalconPrintingService selects the
        /// single renderer supporting MarkerDataPrint, so it never picks this one.
        /// </summary>
        public bool IsSupported(RenderingOutputs renderingOutput)
        {
            return renderingOutput == RenderingOutputs.MarkerDataPreview;
        }

        protected override void RenderMatrixShape(
            IGraphicsWrapper graphics, IPglMediaDimension dimension, IResolution resolution)
        {
            // Any non-zero spacer uses the spaced grid; only when both spacers are zero does it
            // fall back to the compact grid.
            if (dimension.VerticalSpacer > 0 || dimension.HorizontalSpacer > 0)
                RenderMatrixShapeWithSparcer(graphics, dimension, resolution);
            else
                RenderMatrixShapeCompact(graphics, dimension, resolution);

        }

        private static void RenderMatrixShapeCompact(
            IGraphicsWrapper graphics, IPglMediaDimension dimension, IResolution resolution)
        {
            var dotsPerMilimeter = (float)resolution.DotsPerMillimeter;
            // Dimension values are divided by ten before scaling by dots per millimetre. For
            // example, MediaWidth 250, 12 dots/mm and 3 columns give 25 × 12 × 3 = 900 dots.
            var graphicsWidth = dimension.MediaWidth / 10F * dotsPerMilimeter * dimension.Columns;
            var graphicsHeight = dimension.MediaHeight / 10F * dotsPerMilimeter * dimension.Rows;

            graphics.SetBrush(GraphicsBrush.Transparent);
            graphics.SetPen(previewGraphicsPen);
            graphics.DrawRectangle(0, 0, graphicsWidth, graphicsHeight);

            var width = dimension.MediaWidth / 10F * dotsPerMilimeter * dimension.Columns;
            var height = dimension.MediaHeight / 10F * dotsPerMilimeter * dimension.Rows;

            // Rows + 1 lines draw both outer edges and every boundary between rows.
            for (var row = 0; row < dimension.Rows + 1; row++)
            {
                var y = (row * dimension.MediaHeight / 10F * dotsPerMilimeter).Clamp(2F, height - 2);
                graphics.DrawLine(0F, y, width, y);
            }

            //vertical lines
            for (var column = 0; column < dimension.Columns + 1; column++)
            {
                // The same clamp applies to columns, so the left and right edge lines sit 2 dots
                // inside the width.
                var x = (column * dimension.MediaWidth / 10F * dotsPerMilimeter).Clamp(2F, width - 2);
                graphics.DrawLine(x, 0F, x, height);
            }
        }

        /// <summary>
        /// This mode draws no outer frame and no shared lines. Each marker gets its own rectangle,
        /// and the spacer gaps stay empty.
        /// </summary>
        private static void RenderMatrixShapeWithSparcer(
            IGraphicsWrapper graphics, IPglMediaDimension dimension, IResolution resolution)
        {
            var dotsPerMilimeter = (float)resolution.DotsPerMillimeter;
            var markerWidth = dimension.MediaWidth / 10F * dotsPerMilimeter;
            var markerHeight = dimension.MediaHeight / 10F * dotsPerMilimeter;
            var spacerH = dimension.HorizontalSpacer / 10F * dotsPerMilimeter;
            var spacerV = dimension.VerticalSpacer / 10F * dotsPerMilimeter;
            graphics.SetBrush(GraphicsBrush.Transparent);
            graphics.SetPen(previewGraphicsPen);

            for (var row = 0; row < dimension.Rows; row++)
            {
                for (var column = 0; column < dimension.Columns; column++)
                {
                    // A cell's origin is the sum of all markers and gaps before it. For example,
                    // markerWidth 300 and spacerH 24 put column 2 at 2 × 300 + 2 × 24 = 648.
                    var left = column * markerWidth + column * spacerH;
                    var top = row * markerHeight + row * spacerV;

                    // Saving and restoring the state around each translation stops offsets from
                    // piling up across cells. Every rectangle is drawn at 0,0 in its own
                    // translated space.
                    var rollbackState = graphics.Save();
                    graphics.TranslateTransform(left, top);
                    graphics.DrawRectangle(x: 0, y: 0, width: markerWidth, height: markerHeight);
                    graphics.Restore(rollbackState);
                }
            }
        }
    }
}
