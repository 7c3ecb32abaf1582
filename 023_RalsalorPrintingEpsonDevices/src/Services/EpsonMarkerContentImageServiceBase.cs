/*
 * Draws the front side of a marker's content onto a graphics surface. The origin is first shifted
 * by the outer frame offset. Each front grid component with a non-zero span is then drawn by the
 * first grid renderer that supports it, inside a saved and restored graphics state. Last, the
 * origin is shifted again by the frame margins, the frame is drawn and the graphics are flushed.
 * Subclasses only add how they are chosen.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using Common.Graphics;
    using Common.Rendering;
    using Domain.Entities;
    using Core.MarkerComponents;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
    using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
    using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
    using PMModels = Models;
    using PMCommonModels = Common.Models;
    using System.Collections.Generic;
    using System.Linq;
    using CommonServices = Common.Services;
    using PMGridReliantServices = GridReliant.Services;

    #endregion

    public abstract class EpsonMarkerContentImageServiceBase
    {
        #region private members

        private readonly IFrameComponentRenderer frameComponentRenderer;
        private readonly IGridComponentRenderer[] gridComponentRenderers;
        private readonly CommonServices.IOuterFrameOffsetCalculator _outerFrameOffsetCalculator;

        #endregion

        #region constructors

        protected EpsonMarkerContentImageServiceBase(IFrameComponentRenderer frameComponentRenderer,
            IGridComponentRenderer[] gridComponentRenderers,
            CommonServices.IOuterFrameOffsetCalculator outerFrameOffsetCalculator)
        {
            this.frameComponentRenderer = frameComponentRenderer;
            this.gridComponentRenderers = gridComponentRenderers;
            _outerFrameOffsetCalculator = outerFrameOffsetCalculator;
        }

        #endregion

        #region public methods

        public void GenerateContentImages(IGraphicsWrapper graphics, IList<IMarkerData> markerData,
            IList<IComponentSettings> componentSettings,
            PMModels.IPrintMediaSettings printMediaSettings, PMCommonModels.IMarkerGridDimension gridDimension,
            bool componentRotation)
        {
            var resolution = printMediaSettings.PrinterSettings.Resolution;
            // The cast drops the fraction: 11.81 dots per millimetre becomes 11, so a 2 mm margin
            // moves 22 dots.
            var metricConverter = (int)resolution.DotsPerMillimeter;

            // Single throws unless exactly one frame setting is present.
            var frameSettings = componentSettings.OfType<IFrameSettings>().Single();

            // Only front-area components are drawn, and this same filtered list is passed on to
            // every renderer.
            var gridComponentSettings =
                componentSettings.OfType<IGridComponentSettings>().Where(_ => _.Area == MarkerArea.Front).ToList();

            var offset = this._outerFrameOffsetCalculator.CalculateFor(gridComponentSettings, MarkerArea.Front,
                resolution);
            // This shift is never restored, so it also moves the frame drawn at the end.
            graphics.TranslateTransform((float)offset.Left, (float)offset.Top);
            graphics.SetAntiAliasRendering();
            foreach (var gridSetting in gridComponentSettings)
            {
                // A component spanning zero columns or rows is skipped.
                if (gridSetting.ColSpan == 0 || gridSetting.RowSpan == 0)
                {
                    continue;
                }

                // Renderer order in the injected array decides which one wins; a component with no
                // matching renderer is left out without notice.
                var gridComponentRenderer =
                    this.gridComponentRenderers.FirstOrDefault(_ => _.IsSupported(gridSetting));
                if (gridComponentRenderer == null)
                {
                    continue;
                }

                // Saving and restoring keeps one renderer's transforms from shifting the next
                // component.
                IGraphicsWrapperState graphicsState = graphics.Save();
                gridComponentRenderer.Render(graphics, gridSetting, gridComponentSettings, gridDimension, markerData,
                    printMediaSettings, componentRotation);
                graphics.Restore(graphicsState);
            }

            // Render Frame
            graphics.TranslateTransform((float)frameSettings.MarginLeftInMm * metricConverter,
                (float)frameSettings.MarginTopInMm * metricConverter);
            // The margin shift adds to the outer frame offset: an offset of 10 dots plus a 2 mm
            // margin at 11 dots per millimetre puts the frame at 32.
            this.frameComponentRenderer.Render(graphics, gridComponentSettings, gridDimension, MarkerArea.Front,
                resolution);
            graphics.Flush();
        }

        #endregion
    }
}
