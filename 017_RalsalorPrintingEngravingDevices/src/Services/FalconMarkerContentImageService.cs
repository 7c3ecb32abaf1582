/*
 * Draws the front side of one marker onto a graphics surface the caller has already positioned. It
 * shifts by the outer frame offset, then lets each front-area grid component be drawn by the first
 * renderer that supports it. After that it shifts by the frame margins, draws the frame over the
 * same grid dimension and flushes. The two translations stay on the surface afterwards, and the
 * caller in this document restores its saved state after each marker.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.EngravingDevices.Model;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class FalconMarkerContentImageService : IFalconMarkerContentImageService
    {
        private readonly IFrameComponentRenderer frameComponentRenderer;
        private readonly IGridComponentRenderer[] gridComponentRenderers;
        private readonly IOuterFrameOffsetCalculator outerFrameOffsetCalculator;

        public FalconMarkerContentImageService(IFrameComponentRenderer frameComponentRenderer,
            IGridComponentRenderer[] gridComponentRenderers, IOuterFrameOffsetCalculator outerFrameOffsetCalculator)
        {
            this.frameComponentRenderer = frameComponentRenderer;
            this.gridComponentRenderers = gridComponentRenderers;
            this.outerFrameOffsetCalculator = outerFrameOffsetCalculator;
        }

        public void GenerateContentImages(IGraphicsWrapper graphics, IList<IMarkerData> markerData,
            IList<IComponentSettings> componentSettings, IPrintMediaSettings printMediaSettings,
            IMarkerGridDimension gridDimension, bool componentRotation)
        {
            var resolution = printMediaSettings.PrinterSettings.Resolution;
            // The cast drops the fraction of dots per millimetre, so 11.81 gives a factor of 11.
            // The frame margins below are scaled by this whole number.
            var factor = (int)resolution.DotsPerMillimeter;

            // Single requires exactly one frame setting and throws when there are none or several.
            var frameSettings = componentSettings.OfType<IFrameSettings>().Single();
            var gridComponentSettings = componentSettings.OfType<IGridComponentSettings>().Where(e => e.Area == MarkerArea.Front).ToList();

            var offset = outerFrameOffsetCalculator.CalculateFor(gridComponentSettings, MarkerArea.Front, resolution);

            graphics.TranslateTransform((float)offset.Left, (float)offset.Top);
            graphics.SetHighResolution();

            foreach (var setting in gridComponentSettings)
            {
                // A component spanning zero columns or zero rows occupies no cells and is not
                // drawn.
                if (setting.ColSpan == 0 || setting.RowSpan == 0)
                {
                    continue;
                }

                // The first renderer whose IsSupported accepts the setting does the drawing. A
                // setting that no renderer supports is skipped without error.
                var renderer = gridComponentRenderers.FirstOrDefault(e => e.IsSupported(setting));
                if (renderer == null)
                {
                    continue;
                }

                // Each renderer draws inside its own saved state, so a transform it applies does
                // not move the next component or the frame.
                var state2 = graphics.Save();
                renderer.Render(graphics, setting, gridComponentSettings, gridDimension, markerData, printMediaSettings,
                    componentRotation);
                graphics.Restore(state2);
            }

            // This margin shift comes after the grid loop, so it affects only the frame. It adds
            // to the outer frame offset: margins of 2 mm and 3 mm at factor 11 move by 22 and 33
            // dots.
            graphics.TranslateTransform((float)frameSettings.MarginLeftInMm * factor, (float)frameSettings.MarginTopInMm * factor);
            frameComponentRenderer.Render(graphics, gridComponentSettings, gridDimension, MarkerArea.Front, resolution);

            graphics.Flush();
        }
    }
}
