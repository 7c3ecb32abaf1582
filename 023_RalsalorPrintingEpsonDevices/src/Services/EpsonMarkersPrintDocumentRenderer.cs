/*
 * Builds a one-page PDF for Epson matrix strip media. The page size comes from the matrix
 * dimensions and the printer resolution, and the drawing itself is done by the base class's
 * RenderPage. The class reports itself to the base as a printout. Its marker and matrix shape
 * hooks are empty, so no outlines are drawn on the page.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using Common.Graphics;
    using Common.Services;
    using Domain.Entities;
    using PdfSharpCore.Pdf;
    using Ralsalor.Domain.Entities.AppSettings;
    using Core.ViewModels;
    using System.Collections.Generic;
    using PMDomain = Domain;
    using PMCommon = Common;

    #endregion

    public class EpsonMarkersPrintDocumentRenderer : EpsonMarkersPageRendererBase<PdfPage>,
        IEpsonMarkersPrintDocumentRenderer
    {
        #region private fields

        private readonly PMCommon.Graphics.IGraphicsFactory<PdfPage> graphicsFactory;

        #endregion

        #region constructors

        public EpsonMarkersPrintDocumentRenderer(
            IEnumerable<IEpsonMarkerContentImageService> epsonMarkerContentImageServices,
            IEpsonRenderingContext epsonRenderingContext,
            IEnumerable<PMCommon.Services.IMarkerGridDimensionCalculator> markerGridDimensionCalculators,
            Printing.Services.IPrintingTemplateValueRefreshService printingTemplateValueRefreshService,
            IEnumerable<IMatrixLayoutService> matrixLayoutServices)
            : base(
                epsonMarkerContentImageServices,
                epsonRenderingContext.Resolve<PMCommon.Graphics.IGraphicsFactory<PdfPage>>(),
                markerGridDimensionCalculators,
                printingTemplateValueRefreshService,
                matrixLayoutServices)
        {
            // The same factory type is resolved a second time here, for creating the page canvas
            // in CreateDocumentFor.
            this.graphicsFactory = epsonRenderingContext.Resolve<PMCommon.Graphics.IGraphicsFactory<PdfPage>>();
        }

        #endregion

        #region public methods

        public PdfDocument CreateDocumentFor(IList<IMarkerViewModel> markerViewModels, IMedia media, Models.IPrintMediaSettings settings)
        {
            // Media that is not a matrix strip yields null instead of a document.
            if (!(media.MediaDimension is IMatrixStripMediaDimension dimension))
            {
                return null;
            }

            var resolution = settings.PrinterSettings.Resolution;
            var conversionFactor = (float)resolution.DotsPerMillimeter;
            var document = new PdfDocument();

            // Matrix size is divided by 10 and scaled by dots per millimetre: a width of 2000
            // gives 200, and at 11.81 that makes about 2362 dots.
            var width = dimension.MatrixWidth / 10f * conversionFactor;
            var height = dimension.MatrixHeight / 10f * conversionFactor;

            // The dots per inch value is truncated to an int for the canvas.
            var page = this.graphicsFactory.CreateCanvas(width, height, (int)resolution.DotsPerInch);

            document.AddPage(page);

            // The page is already part of the document when the base class draws every view model
            // onto it.
            RenderPage(page, media, markerViewModels, settings, resolution);

            return document;
        }
        
        #endregion

        #region protected methods

        /// <summary>
        /// Tells the base rendering that this output is a printout.
        /// </summary>
        protected override bool IsPrintout => true;

        protected override void RenderMarkerShape(IGraphicsWrapper graphics, IMedia media,
            IMatrixStripMediaDimension dimension, PMCommon.Models.IResolution resolution)
        {
            //does not apply for Epson
        }

        protected override void RenderMatrixShape(IGraphicsWrapper graphics,
            IMatrixStripMediaDimension dimension, PMCommon.Models.IResolution resolution)
        {
            //does not apply for Epson
        }

        #endregion
    }
}
