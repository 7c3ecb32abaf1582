/*
 * Draws a page of markers laid out in a matrix of strip fields onto a canvas. RenderPage picks the
 * single layout service that matches the printer's MatrixLayout. It takes that service's ordered
 * positions and starting point, then walks the positions and the markers together: for each pair
 * it shifts the origin, lets the subclass draw the field shape, rotates about the marker centre
 * and renders the content. Subclasses supply IsPrintout, which controls the printout offset shift
 * and the choice of content image service, and the two shape-drawing hooks. Drawing stops at
 * whichever runs out first, positions or markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;
using Ralsalor.Printing.Services;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public abstract class EpsonMarkersPageRendererBase<TCanvas>
    {
        private readonly IEnumerable<IEpsonMarkerContentImageService> epsonMarkerContentImageServices;
        private readonly IEnumerable<IMarkerGridDimensionCalculator> markerGridDimensionCalculators;
        private readonly IPrintingTemplateValueRefreshService printingTemplateValueRefreshService;
        private readonly IGraphicsFactory<TCanvas> graphicsFactory;
        private readonly IEnumerable<IMatrixLayoutService> matrixLayoutServices;

        /// <summary>
        /// True for a physical printout. It turns on the MatrixLeftOffset/MatrixTopOffset shift and
        /// is the key used to pick the content image service.
        /// </summary>
        protected abstract bool IsPrintout { get; }

        protected EpsonMarkersPageRendererBase(IEnumerable<IEpsonMarkerContentImageService> epsonMarkerContentImageServices,
            IGraphicsFactory<TCanvas> graphicsFactory,
            IEnumerable<IMarkerGridDimensionCalculator> markerGridDimensionCalculators,
            IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IEnumerable<IMatrixLayoutService> matrixLayoutServices)
        {
            this.epsonMarkerContentImageServices = epsonMarkerContentImageServices;
            this.markerGridDimensionCalculators = markerGridDimensionCalculators;
            this.printingTemplateValueRefreshService = printingTemplateValueRefreshService;
            this.matrixLayoutServices = matrixLayoutServices;
            this.graphicsFactory = graphicsFactory;
        }

        /// <summary>
        /// Preconditions: media.MediaDimension must be an IMatrixStripMediaDimension and
        /// settings.PrinterSettings an IEpsonPrintDialogPrinterSettings, or the casts below throw
        /// InvalidCastException.
        /// </summary>
        protected void RenderPage(TCanvas canvas, IMedia media, IList<IMarkerViewModel> markerViewModels,
            IPrintMediaSettings settings, IResolution resolution)
        {
            // The cast truncates a fractional resolution, for example 11.8 becomes 11, so every
            // distance in this method uses whole dots per millimetre.
            int dotsPerMillimeter = (int)resolution.DotsPerMillimeter;
            IMatrixStripMediaDimension dimension = (IMatrixStripMediaDimension)media.MediaDimension;
            // MediaHeight is divided by 10 to match RowHeight, and the result is half the extra
            // height of the strip over the row. For example, MediaHeight 120 and RowHeight 8 give
            // (12 - 8) / 2 = 2.
            decimal singleFieldheight = ((dimension.MediaHeight / 10m - dimension.RowHeight) / 2);
            // Row spacing left after subtracting both overhangs. With RowsSpacer 6 and the 2
            // above, this is 6 - 4 = 2, which is added to each row step in mediaHeightWithSpacing.
            decimal emptyVerticalMatrixSpacer = (dimension.RowsSpacer - (singleFieldheight * 2));

            var matrixSettings = (IEpsonPrintDialogPrinterSettings)settings.PrinterSettings;
            // Single throws if no layout service, or more than one, accepts the configured layout.
            var matrixLayoutService =
                matrixLayoutServices.Single(service => service.IsSupported(matrixSettings.MatrixLayout));
            var matrixPositions = matrixLayoutService.CalculateMatrixPositions(dimension);
            var columnSpacing = (float)dimension.ColumnsSpacer * dotsPerMillimeter;
            var singleFieldWidth = (float)dimension.ColumnWidth * dotsPerMillimeter;
            float mediaWidthTimesSectors = (dimension.MediaWidth / 10f) * dotsPerMillimeter;
            float mediaHeightWithSpacing =
                (dimension.MediaHeight / 10f) * dotsPerMillimeter + (float)emptyVerticalMatrixSpacer * dotsPerMillimeter;
            (float pointX, float pointY) =
                matrixLayoutService.CalculateStartingPoint(dimension, resolution);

            using (IGraphicsWrapper graphics = graphicsFactory.CreateGraphics(canvas))
            {
                AdjustGraphicsFromPrintTopLeftCorner(graphics, matrixSettings);
                RenderMatrixShape(graphics, dimension, resolution);

                // Markers are consumed strictly in the order of matrixPositions, so the layout
                // service's ordering decides which field each marker lands in.
                using (IEnumerator<IMarkerViewModel> enumerator = markerViewModels.GetEnumerator())
                {
                    IGraphicsWrapperState graphicsState = graphics.Save();
                    // Moves the origin to the layout's starting point; every per-position
                    // translation below is relative to it.
                    graphics.TranslateTransform(pointX, pointY);

                    foreach (IMatrixPosition matrixPosition in matrixPositions)
                    {
                        // When there are fewer markers than positions, the remaining fields get no
                        // shape and no content. Markers beyond the last position are never drawn.
                        if (!enumerator.MoveNext())
                        {
                            break;
                        }

                        // Example: Column 1, Sector 2, field width 100, column spacing 20 and
                        // media width 40 (all in dots) give 1*120 + 2*40 = 200.
                        float translateX = (matrixPosition.Column * (singleFieldWidth + columnSpacing)) + (matrixPosition.Sector * mediaWidthTimesSectors);
                        float translateY = matrixPosition.Row * mediaHeightWithSpacing;

                        // The per-field state is restored after the content is drawn, so
                        // translations and rotations don't pile up from one field to the next.
                        IGraphicsWrapperState state = graphics.Save();
                        graphics.TranslateTransform(translateX, translateY);

                        RenderMarkerShape(graphics, media, dimension, resolution);

                        IMarkerViewModel markerViewModel = enumerator.Current;

                        // This check comes after RenderMarkerShape, so a null entry throws only
                        // after its field shape has been drawn.
                        if (markerViewModel == null)
                        {
                            throw new ArgumentException(@"markerViewModel is null");
                        }

                        float markerHalfWidth = markerViewModel.Width / 2f;
                        float markerHalfHeight = markerViewModel.Height / 2f;

                        // Falls back to Rotate0 when the marker has no marking document.
                        MarkerOrientation markerOrientation =
                            (MarkerOrientation?)markerViewModel.Marker
                                .MarkingDocument
                                ?.DocumentSettings
                                .MarkerOrientation ??
                            MarkerOrientation.Rotate0;

                        int angle = GetRotationAngle(markerOrientation);

                        // Translate to the centre, rotate, then translate back: together these
                        // rotate the marker about its own centre, not about the field corner.
                        graphics.TranslateTransform(markerHalfWidth, markerHalfHeight);
                        graphics.RotateAtTransform(angle, GraphicsPoint.Zero);
                        graphics.TranslateTransform(-markerHalfWidth, -markerHalfHeight);

                        // For Rotate270 the content is shifted further by the difference of the
                        // half sizes. A 100 x 40 marker is shifted by |50 - 20| = 30 on both axes.
                        if (markerOrientation == MarkerOrientation.Rotate270)
                        {
                            float centerLocation = Math.Abs(markerHalfWidth - markerHalfHeight);
                            graphics.TranslateTransform(centerLocation, centerLocation);
                        }

                        RenderMarkerContent(graphics, dimension, markerViewModel, settings, markerOrientation, resolution);

                        graphics.Restore(state);
                    }

                    // Undoes the starting-point translation. The printout offset applied earlier
                    // stays in effect for the rest of the graphics lifetime.
                    graphics.Restore(graphicsState);
                }
            }
        }

        /// <summary>
        /// Adds 180 to the enum's numeric value and wraps at 360. For example, an orientation whose
        /// value is 270 gives (180 + 270) % 360 = 90.
        /// </summary>
        private static int GetRotationAngle(MarkerOrientation orientation)
            => (180 + (int)orientation) % 360;

        /// <summary>
        /// For printouts only, moves the origin up and left by the configured matrix offsets. It
        /// runs before RenderMatrixShape, so the matrix outline and all fields shift together.
        /// </summary>
        private void AdjustGraphicsFromPrintTopLeftCorner(IGraphicsWrapper graphics,
        IEpsonPrintDialogPrinterSettings matrixPrinterSettings)
        {
            if (!IsPrintout)
            {
                return;
            }

            // Converts using the printer settings' own resolution, not the resolution passed to
            // RenderPage, and it keeps the fractional dots per millimetre.
            var topOffset = (float)(matrixPrinterSettings.MatrixTopOffset * matrixPrinterSettings.Resolution.DotsPerMillimeter);
            var leftOffset = (float)(matrixPrinterSettings.MatrixLeftOffset * matrixPrinterSettings.Resolution.DotsPerMillimeter);
            graphics.TranslateTransform(-leftOffset, -topOffset);
        }

        protected abstract void RenderMarkerShape(IGraphicsWrapper graphics, IMedia media, IMatrixStripMediaDimension dimension, IResolution resolution);

        protected abstract void RenderMatrixShape(IGraphicsWrapper graphics, IMatrixStripMediaDimension dimension,
            IResolution resolution);

        /// <summary>
        /// Builds the marker's content from its component settings. The layout height and width
        /// come from the media size, swapped for Rotate270, and go to the grid calculator before
        /// the chosen image service draws into the already transformed graphics.
        /// </summary>
        protected void RenderMarkerContent(IGraphicsWrapper graphics, IMatrixStripMediaDimension dimension,
            IMarkerViewModel markerViewModel, IPrintMediaSettings settings, MarkerOrientation markerOrientation,
            IResolution resolution)
        {
            IList<IComponentSettings> componentSettingsList = markerViewModel.GetComponentsSettings();
            var components = markerViewModel.GetComponentsModel().ToList<ITextModelBase>();

            decimal height = dimension.MediaHeight / 10m;
            decimal width = dimension.MediaWidth / 10m;

            // Only Rotate270 swaps the axes here; every other orientation keeps the media's height
            // and width.
            if (markerOrientation == MarkerOrientation.Rotate270)
            {
                decimal temporaryHolder = height;
                height = width;
                width = temporaryHolder;
            }

            // Refreshes the template values from the marker's stored data and its ordering number,
            // passing null as the last argument.
            IList<IMarkerData> data =
                printingTemplateValueRefreshService.Refresh(markerViewModel.Marker.Data, componentSettingsList,
                    markerViewModel.OrderingNumber, null);
            // Single requires exactly one frame setting among the components; zero or several
            // throw.
            IFrameSettings frameSettings = componentSettingsList.OfType<IFrameSettings>().Single();
            IMarkerGridDimension gridDimension = markerGridDimensionCalculators.Single(calculator => calculator.IsSupported(frameSettings)).Calculate(height, componentSettingsList, components, false, width, resolution);
            // The image service is chosen by IsPrintout alone. Exactly one registered service must
            // accept the value.
            IEpsonMarkerContentImageService imageService =
                epsonMarkerContentImageServices.Single(service => service.IsSupported(IsPrintout));
            imageService.GenerateContentImages(graphics, data, componentSettingsList, settings, gridDimension, false);
        }
    }
}
