/*
 * Produces the marker content image for Zebra printers on any media dimension that is not a ladder
 * dimension. Rendering of the front area and scaling are done by methods of the base class, to
 * which the constructor passes all its renderers, converter and factories unchanged.
 */
using System.Drawing;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using System.Collections.Generic;
using Ralsalor.Core;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class MarkerContentImageService: MarkerContentImageServiceBase
    {
        public MarkerContentImageService(IImageConverter imageConverter, 
            IFrameComponentRenderer frameComponentRenderer, 
            IGridComponentRenderer[] gridComponentRenderers, 
            IGraphicsFactory<Bitmap> graphicsFactory,
            IOuterFrameOffsetCalculator outerFrameOffsetCalculator)
            : base(imageConverter, frameComponentRenderer, gridComponentRenderers, graphicsFactory, outerFrameOffsetCalculator)
        {
        }

        /// <summary>
        /// Accepts a dimension only when both tests hold, so ladder media is refused even on a
        /// Zebra printer.
        /// </summary>
        public override bool IsSupported(IMediaDimension mediaDimension, int printerId)
        {
            return !(mediaDimension is ILadderMediaDimension)
                && printerId == PrintersCodes.Zebra;
        }

        public override Bitmap[] GenerateContentImages(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, IPrintMediaSettings settings, IMarkerGridDimension gridDimension)
        {
            // Only the MarkerArea.Front slot gets a bitmap and the other slot stays null, so
            // callers should read just the front entry.
            var result = new Bitmap[2];
            Bitmap frontImage = CreateImageForArea(MarkerArea.Front, gridDimension, componentSettings, markerData, settings, false);
            // The rendered front image is scaled by the settings' length and height scale factors
            // at the printer's resolution.
            result[MarkerArea.Front] = ScaleResult(frontImage, settings.ScaleLength, settings.ScaleHeight, settings.PrinterSettings.Resolution);
            return result;
        }
    }
}
