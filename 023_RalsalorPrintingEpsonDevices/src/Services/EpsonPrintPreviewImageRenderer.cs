/*
 * Renders a preview bitmap of a matrix sheet with the markers placed on it. CreateDocumentFor
 * sizes a canvas to the whole matrix and delegates to the base RenderPage. RenderPage calls back
 * here to draw a grey outline of the sheet and its fields, then to fill each marker's strip with
 * its media colour before the content goes on top. IsPrintout is false, so no printer offset is
 * applied.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Common;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public class EpsonPrintPreviewImageRenderer : EpsonMarkersPageRendererBase<Bitmap>, IEpsonPrintPreviewImageRenderer
    {
        /// <summary>
        /// Fixed opaque greys: the light one outlines the whole matrix sheet and the darker one
        /// outlines each field.
        /// </summary>
        private static readonly GraphicsBrush greyLineGraphicsBrush = new GraphicsBrush(255, 204, 204, 204);
        private static readonly GraphicsBrush darkGreyLineGraphicsBrush = new GraphicsBrush(255, 153, 153, 153);
        /// <summary>
        /// Kept here as well because the base class's copy is private and CreateDocumentFor needs
        /// it to create the canvas.
        /// </summary>
        private readonly IGraphicsFactory<Bitmap> graphicsFactory;

        public EpsonPrintPreviewImageRenderer(IEnumerable<IEpsonMarkerContentImageService> epsonMarkerContentImageServices,
            IEnumerable<IMarkerGridDimensionCalculator> markerGridDimensionCalculators,
            IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IGraphicsFactory<Bitmap> graphicsFactory, IEnumerable<IMatrixLayoutService> matrixLayoutServices) :
            base(epsonMarkerContentImageServices, graphicsFactory, markerGridDimensionCalculators,
                printingTemplateValueRefreshService, matrixLayoutServices)
        {
            this.graphicsFactory = graphicsFactory;
        }

        /// <summary>
        /// Returns null, without drawing, when the media dimension is not a matrix strip dimension.
        /// Otherwise it returns a canvas covering the whole matrix, with every drawn marker on it.
        /// </summary>
        public Bitmap CreateDocumentFor(IList<IMarkerViewModel> markerViewModels, IMedia media,
            IPrintMediaSettings settings)
        {
            if (!(media.MediaDimension is IMatrixStripMediaDimension mediaDimension))
            {
                return null;
            }

            IResolution resolution = settings.PrinterSettings.Resolution;
            float dotsPerMillimeter = (float)resolution.DotsPerMillimeter;
            // Matrix sizes are divided by 10 and then scaled by the fractional dots per
            // millimetre. For example, MatrixWidth 2100 at 11.8 dots/mm gives 210 * 11.8 = 2478
            // dots.
            float width = (mediaDimension.MatrixWidth / 10f) * dotsPerMillimeter;
            float height = (mediaDimension.MatrixHeight / 10f) * dotsPerMillimeter;
            
            Bitmap canvas =
                graphicsFactory.CreateCanvas(width, height, (int)resolution.DotsPerInch);
            
            RenderPage(canvas, media, markerViewModels, settings, resolution);
            
            return canvas;
        }

        protected override bool IsPrintout => false;

        /// <summary>
        /// Fills one media strip, at the field's translated origin, with the media colour. It then
        /// switches the brush to the foreground colour, which stays set for the content drawn next.
        /// </summary>
        protected override void RenderMarkerShape(IGraphicsWrapper graphics, IMedia media, IMatrixStripMediaDimension dimension, IResolution resolution)
        {
            float rowHeight = (dimension.MediaHeight / 10f) * (float)resolution.DotsPerMillimeter;
            float mediaWidth = (dimension.MediaWidth / 10f) * (float)resolution.DotsPerMillimeter;

            graphics.SetBrush(CreateGraphicsDocumentBrush(media.Color.MediaColorCode));
            graphics.DrawRectangle(0, 0, mediaWidth, rowHeight);
            graphics.SetBrush(CreateGraphicsDocumentBrush(media.Color.ForegroundColorCode));
        }

        /// <summary>
        /// Draws the outline of the sheet, then moves to the matrix margins and draws each column's
        /// field rectangles. Saved state is restored at the end, so the caller's origin is
        /// unchanged.
        /// </summary>
        protected override void RenderMatrixShape(IGraphicsWrapper graphics, IMatrixStripMediaDimension dimension, IResolution resolution)
        {
            var dotsPerMm = (float)resolution.DotsPerMillimeter;
            
            IGraphicsWrapperState graphicsState = graphics.Save();
            graphics.SetBrush(greyLineGraphicsBrush);
            graphics.DrawRectangle(0, 0, dimension.MatrixWidth / 10f * dotsPerMm, dimension.MatrixHeight / 10f * dotsPerMm);
            graphics.SetBrush(darkGreyLineGraphicsBrush);
            graphics.TranslateTransform(dimension.MatrixLeftMargin / 10f * dotsPerMm, dimension.MatrixTopMargin / 10f * dotsPerMm);

            // Columns are drawn left to right. Within a column, row r sits at r * (RowHeight +
            // RowsSpacer); with 8, 6 and 10 dots/mm, row 2 starts at 280 dots.
            for (int column = 0; column < dimension.Columns; column++)
            {
                for (int row = 0; row < dimension.Rows; row++)
                {
                    graphics.DrawRectangle(
                         0,
                         (float)(dimension.RowHeight + dimension.RowsSpacer) * dotsPerMm * row,
                         (float)dimension.ColumnWidth * dotsPerMm,
                         (float)dimension.RowHeight * dotsPerMm);
                }
                // Advances the origin one column plus its spacer. That is why each rectangle above
                // is drawn at x = 0.
                graphics.TranslateTransform((float)(dimension.ColumnWidth + dimension.ColumnsSpacer) * dotsPerMm, 0);
            }
            graphics.Restore(graphicsState);
        }

        /// <summary>
        /// Parses an HTML colour string with ColorTranslator.FromHtml, such as "#RRGGBB" or a named
        /// colour, and keeps its alpha. An unparseable string throws from FromHtml.
        /// </summary>
        private static GraphicsBrush CreateGraphicsDocumentBrush(string hexColorCode)
        {
            var color = ColorTranslator.FromHtml(hexColorCode);
            return new GraphicsBrush(color.A, color.R, color.G, color.B);
        }
    }
}
