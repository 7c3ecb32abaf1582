/*
 * Renders a whole sheet of markers into one bitmap. CreateDocumentFor sizes the canvas from the
 * media's rows, columns, cell size and spacers. RenderCanvasFor then has the subclass draw the
 * matrix background and walks the slot positions from the layout service matching the printer's
 * matrix layout, placing one marker view model per slot. Each marker is moved to its slot and
 * rotated about its centre by its document orientation. RenderMarker then refreshes its data and
 * grid dimension and hands drawing to the content image service. Subclasses supply only
 * RenderMatrixShape.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Extensions;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public abstract class FalconMarkersPageImageRendererBase
    {
        private readonly IGraphicsFactory<Bitmap> graphicsFactory;
        private readonly IFalconMarkerContentImageService falconMarkerContentImageService;
        private readonly IEnumerable<IMarkerGridDimensionCalculator> markerGridDimensionCalculators;
        private readonly IPrintingTemplateValueRefreshService printingTemplateValueRefreshService;
        private readonly IEnumerable<IMatrixLayoutService> matrixLayoutServices;

        /// <summary>
        /// Called once per page before any marker is drawn, so whatever it paints lies underneath
        /// the markers.
        /// </summary>
        protected abstract void RenderMatrixShape(IGraphicsWrapper graphics, IPglMediaDimension dimension, IResolution resolution);

        protected FalconMarkersPageImageRendererBase(IGraphicsFactory<Bitmap> graphicsFactory,
            IFalconMarkerContentImageService falconMarkerContentImageService,
            IEnumerable<IMarkerGridDimensionCalculator> markerGridDimensionCalculators,
            IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IEnumerable<IMatrixLayoutService> matrixLayoutServices)
        {
            this.falconMarkerContentImageService = falconMarkerContentImageService;
            this.markerGridDimensionCalculators = markerGridDimensionCalculators;
            this.printingTemplateValueRefreshService = printingTemplateValueRefreshService;
            this.matrixLayoutServices = matrixLayoutServices;
            this.graphicsFactory = graphicsFactory;
        }
        public Bitmap CreateDocumentFor(IList<IMarkerViewModel> markerViewModels, IMedia media, IPrintMediaSettings settings)
        {
            var pglDimension = (IPglMediaDimension)media.MediaDimension;
            var resolution = settings.PrinterSettings.Resolution;

            var dpi = (float)resolution.DotsPerMillimeter;
            // Media sizes are divided by 10 and multiplied by dots per millimetre, so they are
            // read as tenths of a millimetre: a width of 250 at 12 dots/mm gives 300 dots.
            var singleWidth = pglDimension.MediaWidth / 10f * dpi;
            var singleHeight = pglDimension.MediaHeight / 10f * dpi;
            var horizontalSpacer = pglDimension.HorizontalSpacer / 10f * dpi;
            var verticalSpacer = pglDimension.VerticalSpacer / 10f * dpi;
            // Spacers sit only between cells, so there are Columns - 1 of them. Three columns of
            // 300 dots with a 24-dot spacer give 3*300 + 2*24 = 948 dots.
            var documentWidth = pglDimension.Columns * singleWidth + (pglDimension.Columns - 1) * horizontalSpacer;
            var documentHeight = pglDimension.Rows * singleHeight + (pglDimension.Rows - 1) * verticalSpacer;

            // The bitmap is returned to the caller, while the graphics object created on it is
            // disposed once drawing ends.
            var bitmap = graphicsFactory.CreateCanvas(documentWidth, documentHeight, (int)resolution.DotsPerInch);

            using (var graphics = graphicsFactory.CreateGraphics(bitmap))
            {
                RenderCanvasFor(graphics, media, markerViewModels, settings, resolution);
            }

            return bitmap;
        }

        private void RenderCanvasFor(IGraphicsWrapper graphics, IMedia media, IList<IMarkerViewModel> markerViewModels,
            IPrintMediaSettings printMediaSettings, IResolution resolution)
        {
            // This path uses the same float dots per millimetre as the canvas size, so labels
            // line up with the canvas computed above.
            var factor = (float)resolution.DotsPerMillimeter;
            var pglDimension = (IPglMediaDimension)media.MediaDimension;
            var falconPrintDialogPrinterSettings = (IFalconPrintDialogPrinterSettings)printMediaSettings.PrinterSettings;
            // Single throws unless exactly one layout service supports the printer's matrix
            // layout. Its positions decide, in list order, which slot each marker takes.
            var matrixLayoutService = matrixLayoutServices.Single(e => e.IsSupported(falconPrintDialogPrinterSettings.MatrixLayout));
            var matrixPositions = matrixLayoutService.CalculateMatrixPositions(pglDimension);

            var singleWidth = pglDimension.MediaWidth / 10f * factor;
            var singleHeight = pglDimension.MediaHeight / 10f * factor;
            var horizontalSpacer = pglDimension.HorizontalSpacer / 10f * factor;
            var verticalSpacer = pglDimension.VerticalSpacer / 10f * factor;

            using (var enumerator = markerViewModels.GetEnumerator())
            {
                RenderMatrixShape(graphics, pglDimension, resolution);
                graphics.SetBrush(MatrixFontColor(media.Color.ForegroundColorCode));
                var graphicsWrapperState1 = graphics.Save();
                foreach (var pageSlot in matrixPositions)
                {
                    // Markers and slots advance together. When the markers run out the loop stops,
                    // and markers beyond the last slot are not drawn.
                    if (!enumerator.MoveNext())
                    {
                        break;
                    }

                    // A slot's origin is its index times the cell size plus the same number of
                    // spacers. For example, column 2 with 300-dot cells and 24-dot spacers starts
                    // at 648.
                    var left = pageSlot.Column * singleWidth + pageSlot.Column * horizontalSpacer;
                    var top = pageSlot.Row * singleHeight + pageSlot.Row * verticalSpacer;

                    var state = graphics.Save();
                    graphics.TranslateTransform(left, top);

                    var markerViewModel = enumerator.Current;
                    // A null entry in the list aborts the whole page with an ArgumentException.
                    if (markerViewModel == null) throw new ArgumentException("Marker view model cannot be null.");

                    var centerX = markerViewModel.Width / 2f;
                    var centerY = markerViewModel.Height / 2f;

                    var mediaDimensionMarkerOrientation = markerViewModel.Marker.MarkingDocument?.DocumentSettings.MarkerOrientation;
                    // A marker without a marking document falls back to the default value of
                    // MarkerOrientation.
                    var orientation = (MarkerOrientation?)mediaDimensionMarkerOrientation ?? default;
                    var markerOrientation = GetOrientationAngle(orientation);
                    // Translating to the centre, rotating about the origin and translating back
                    // turns the marker about its own centre instead of the slot corner.
                    graphics.TranslateTransform(centerX, centerY);
                    graphics.RotateAtTransform(markerOrientation, GraphicsPoint.Zero);
                    graphics.TranslateTransform(-centerX, -centerY);

                    if (orientation == MarkerOrientation.Angle270)
                    {
                        // At Angle270 the rotated marker is also shifted on both axes by the
                        // difference of its half sizes. A 400 by 200 marker gives |200 - 100| =
                        // 100.
                        var move = Math.Abs(centerX - centerY);
                        graphics.TranslateTransform(move, move);
                    }

                    RenderMarker(graphics, pglDimension, markerViewModel, printMediaSettings, orientation, resolution);
                    // Restoring the per-slot state drops this slot's translation and rotation, so
                    // the next slot is positioned from the page origin.
                    graphics.Restore(state);
                }

                graphics.Restore(graphicsWrapperState1);
            }
        }

        private static int GetOrientationAngle(MarkerOrientation orientation)
        {
            // The enum value is cast to int and reduced modulo 360 to give the angle passed to
            // RotateAtTransform.
            return (int)orientation % 360;
        }

        private void RenderMarker(IGraphicsWrapper graphics, IPglMediaDimension pglDimension, IMarkerViewModel markerViewModel,
            IPrintMediaSettings printMediaSettings, MarkerOrientation markerOrientation, IResolution resolution)
        {
            var componentsSettings = markerViewModel.GetComponentsSettings();
            var textComponentsSettingsBase = markerViewModel.GetComponentsModel().ToList<ITextModelBase>();
            // Height and width become millimetres as decimals. For Angle270 they are swapped, so
            // the grid dimension is calculated for the rotated marker.
            var height = (decimal)pglDimension.MediaHeight / 10;
            var width = (decimal)pglDimension.MediaWidth / 10;

            if (markerOrientation == MarkerOrientation.Angle270)
            {
                (height, width) = (width, height);
            }

            // Marker data is refreshed against the component settings and the marker's ordering
            // number. The refreshed list, not the stored data, is what gets drawn.
            var newMarkerData = printingTemplateValueRefreshService.Refresh(markerViewModel.Marker.Data, componentsSettings,
                markerViewModel.OrderingNumber, null);
            var frameSettings = componentsSettings.OfType<IFrameSettings>().Single();
            // Exactly one grid dimension calculator must support the frame settings, otherwise
            // Single throws.
            var markerGridDimension = markerGridDimensionCalculators.Single(e => e.IsSupported(frameSettings)).Calculate(height,
                componentsSettings, textComponentsSettingsBase, false, width, resolution);

            falconMarkerContentImageService.GenerateContentImages(graphics, newMarkerData, componentsSettings,
                printMediaSettings, markerGridDimension, false);
        }

        private static GraphicsBrush MatrixFontColor(string htmlColor)
        {
            // ColorTranslator.FromHtml parses the media foreground code; "#FF0000", for example,
            // gives alpha 255, red 255, green 0 and blue 0 for the brush.
            var color = ColorTranslator.FromHtml(htmlColor);
            return new GraphicsBrush(color.A, color.R, color.G, color.B);
        }
    }
}
