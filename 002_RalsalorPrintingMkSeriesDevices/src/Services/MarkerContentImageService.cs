/*
 * Renders marker content into printer-resolution bitmaps for MK series devices, relying on the
 * base class for per-area drawing and scaling. GenerateContentImages always renders and scales the
 * front area. It then may compose a back image on a white canvas, either from the front bitmap or
 * from the back side of a double-sided grid. IsSupported decides which media and printers this
 * renderer handles.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Core;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Core.MarkerComponents;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class MarkerContentImageService : MarkerContentImageServiceBase
    {
        public MarkerContentImageService(
            IImageConverter imageConverter,
            IFrameComponentRenderer frameComponentRenderer,
            IGridComponentRenderer[] gridComponentRenderers,
            IGraphicsFactory<Bitmap> graphicsFactory,
            IOuterFrameOffsetCalculator outerFrameOffsetCalculator)
            : base(imageConverter, frameComponentRenderer, gridComponentRenderers, graphicsFactory, outerFrameOffsetCalculator)
        {
        }

        /// <summary>
        /// Rejects both ladder media dimension types and the Zebra printer code, and accepts every
        /// other combination.
        /// </summary>
        public override bool IsSupported(IMediaDimension mediaDimension, int printerId)
        {
            return !(mediaDimension is ILadderMediaDimension) &&
                   !(mediaDimension is IWmLadderMediaDimension) &&
                   printerId != PrintersCodes.Zebra;
        }

        public override Bitmap[] GenerateContentImages(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings,
            IPrintMediaSettings settings, IMarkerGridDimension gridDimension)
        {
            // The cast throws InvalidCastException for settings that are not MK series settings.
            var mkSettings = (IMkSeriesPrintMediaSettings) settings;
            var printerDpi = mkSettings.PrinterSettings.Resolution;
            // Slots are indexed by MarkerArea.Front and MarkerArea.Back; the back slot stays null
            // when no back image is produced.
            var result = new Bitmap[2];
            // SingleOrDefault throws when the components hold more than one frame; no frame yields
            // null, which counts as single-sided.
            var isDuplexPrinting = componentSettings.OfType<IFrameSettings>().SingleOrDefault() is IDoubleSideFrameSettings;
            var frontSideBitmap = CreateImageForArea(MarkerArea.Front, gridDimension, componentSettings, markerData, settings, false);

            result[MarkerArea.Front] = ScaleResult(frontSideBitmap, settings.ScaleLength, settings.ScaleHeight, printerDpi);
            if (!isDuplexPrinting && !mkSettings.DuplicateFrontOnBackSide)
            {
                return result;
            }

            // The canvas width is the sum of all column widths in dots, e.g. columns of 200 and
            // 150 dots give a 350-dot wide back image.
            int totalWidthInDots = gridDimension.ColumnsDimension.Sum();
            var finalFile = InitImage(settings.Height, totalWidthInDots, printerDpi);
            using (var graphics = Graphics.FromImage(finalFile))
            {
                // Pixel units, one-bit text and nearest-neighbour sampling keep the drawn content
                // on whole printer dots without blended edges.
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.Half;
                graphics.Clear(Color.White);
                Bitmap backSideBitmap;
                // Duplicating the front takes precedence: the front bitmap is drawn even when the
                // frame is double-sided, and the back grid is never rendered.
                if (mkSettings.DuplicateFrontOnBackSide)
                {
                    DrawImage(settings.Height, mkSettings.RotateBackSide, graphics, frontSideBitmap, totalWidthInDots);
                }
                else
                {
                    // Only reached for double-sided frames, so the grid dimension must implement
                    // IDoubleSideMarkerGridDimension or the cast throws.
                    var doubleSideMarkerGridDimension = ((IDoubleSideMarkerGridDimension) gridDimension).BackSide;
                    backSideBitmap = CreateImageForArea(MarkerArea.Back, doubleSideMarkerGridDimension, componentSettings, markerData, settings, false);
                    DrawImage(settings.Height, mkSettings.RotateBackSide, graphics, backSideBitmap, totalWidthInDots);
                }
                graphics.Flush();
            }
            // The composed back image is scaled with the same length, height and resolution as the
            // front.
            result[MarkerArea.Back] = ScaleResult(finalFile, settings.ScaleLength, settings.ScaleHeight, printerDpi);
            return result;
        }
    }
}
