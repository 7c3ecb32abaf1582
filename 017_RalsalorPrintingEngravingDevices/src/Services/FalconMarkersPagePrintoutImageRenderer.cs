/*
 * Printout variant of the page renderer. It reports support only for the Printout output. As the
 * matrix background it draws one white rectangle the size of the whole marker matrix, and the base
 * class then draws the markers on top of it.
 */
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Services;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Services;
using System.Collections.Generic;
using System.Drawing;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class FalconMarkersPagePrintoutImageRenderer : FalconMarkersPageImageRendererBase, IFalconMarkersPageImageRenderer
    {
        /// <summary>
        /// Static brush with red, green and blue all at 255, which is white, shared by every
        /// instance.
        /// </summary>
        private static readonly IGraphicsBrush WhiteBrush = new GraphicsBrush(255, 255, 255);

        public FalconMarkersPagePrintoutImageRenderer(IFalconMarkerContentImageService falconMarkerContentImageService,
            IGraphicsFactory<Bitmap> graphicsFactory,
            IEnumerable<IMarkerGridDimensionCalculator> markerGridDimensionCalculators,
            IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IEnumerable<IMatrixLayoutService> matrixLayoutServices)
            : base(graphicsFactory, falconMarkerContentImageService, markerGridDimensionCalculators, printingTemplateValueRefreshService,
                matrixLayoutServices)
        {
        }

        public bool IsSupported(RenderingOutputs renderingOutput)
        {
            return renderingOutput == RenderingOutputs.Printout;
        }

        protected override void RenderMatrixShape(IGraphicsWrapper graphics, IPglMediaDimension dimension, IResolution resolution)
        {
            var dpi = (float)resolution.DotsPerMillimeter;
            var horizontalSpacer = dimension.HorizontalSpacer / 10f * dpi;
            var verticalSpacer = dimension.VerticalSpacer / 10f * dpi;
            var singleMarkWidth = dimension.MediaWidth / 10f * dpi;
            var singleMarkHeight = dimension.MediaHeight / 10f * dpi;

            // Uses the same size rule as the base class canvas: N cells plus N-1 spacers per axis.
            // The rectangle therefore starts at the origin and spans the whole matrix, e.g. 948
            // dots for three 300-dot columns with 24-dot spacers.
            var matrixWidth = singleMarkWidth * dimension.Columns + horizontalSpacer * (dimension.Columns - 1);
            var matrixHeigth = singleMarkHeight * dimension.Rows + verticalSpacer * (dimension.Rows - 1);

            graphics.SetBrush(WhiteBrush);
            graphics.DrawRectangle(0, 0, matrixWidth, matrixHeigth);
        }
    }
}
