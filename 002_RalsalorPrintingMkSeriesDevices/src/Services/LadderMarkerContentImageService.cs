/*
 * Renders the front content image of a marker and, when the frame is double-sided or the MK print
 * settings ask for duplication, a back image. Both are returned in a two-slot array indexed by
 * marker area. The front is rendered from the given grid dimension. Each image goes through the
 * base class's scaling, with the settings' length and height scale and the printer resolution,
 * before it is stored.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Content images of a marker in one sector of ladder or WM ladder media: each side is drawn at
    /// the size of its own grid (a sector holds exactly one marker), the back from the back grid
    /// or as a copy of the front, turned by 180 degrees when the print settings rotate the back.
    /// </summary>
    public class LadderMarkerContentImageService : MarkerContentImageServiceBase
    {
        public LadderMarkerContentImageService(
            IImageConverter imageConverter,
            IFrameComponentRenderer frameComponentRenderer,
            IGridComponentRenderer[] gridComponentRenderers,
            IGraphicsFactory<Bitmap> graphicsFactory,
            IOuterFrameOffsetCalculator outerFrameOffsetCalculator)
            : base(imageConverter, frameComponentRenderer, gridComponentRenderers, graphicsFactory, outerFrameOffsetCalculator)
        {
        }

        public override bool IsSupported(IMediaDimension mediaDimension, int printerId)
        {
            // Ladder media is still refused for the PrintersCodes.Zebra printer code.
            return (mediaDimension is ILadderMediaDimension || mediaDimension is IWmLadderMediaDimension) && printerId != PrintersCodes.Zebra;
        }

        public override Bitmap[] GenerateContentImages(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings,
            IPrintMediaSettings settings, IMarkerGridDimension gridDimension)
        {
            // The cast throws InvalidCastException unless the settings are MK-series settings, so
            // callers must pass that type.
            var mkSettings = (IMkSeriesPrintMediaSettings)settings;
            var resolution = settings.PrinterSettings.Resolution;
            // The back slot stays null when only the front is produced.
            var result = new Bitmap[2];
            // The back is cloned from this front variable, not from the scaled image stored in the
            // array.
            var front = CreateImageForArea(MarkerArea.Front, gridDimension, componentSettings, markerData, settings, false);
            result[MarkerArea.Front] = ScaleResult(front, settings.ScaleLength, settings.ScaleHeight, resolution);

            // With no frame, SingleOrDefault gives null, which counts as single-sided; more than
            // one frame throws InvalidOperationException.
            var isDoubleSide = componentSettings.OfType<IFrameSettings>().SingleOrDefault() is IDoubleSideFrameSettings;
            // Duplication alone is enough to produce a back side, even for a single-sided frame.
            if (!isDoubleSide && !mkSettings.DuplicateFrontOnBackSide)
            {
                return result;
            }

            // Duplication takes precedence over the back grid. The cast to
            // IDoubleSideMarkerGridDimension is reached only for double-sided frames without
            // duplication, and it throws if the grid dimension is another type.
            var back = mkSettings.DuplicateFrontOnBackSide
                ? (Bitmap)front.Clone()
                : CreateImageForArea(MarkerArea.Back, ((IDoubleSideMarkerGridDimension)gridDimension).BackSide, componentSettings, markerData, settings, false);
            if (mkSettings.RotateBackSide)
            {
                // The rotation works on the clone, so the front image is not turned.
                back.RotateFlip(RotateFlipType.Rotate180FlipNone);
            }

            result[MarkerArea.Back] = ScaleResult(back, settings.ScaleLength, settings.ScaleHeight, resolution);
            return result;
        }
    }
}
