/*
 * Builds a WPF fixed document in which marker previews are laid out on a grid of cells on each
 * page. Every marker is repeated by its copy count, and each copy becomes its own preview view
 * model. Laser-printer previews are given row and column positions that cycle through the grid.
 * The list is then sliced by the number of cells, and each slice becomes one page. Scale factors
 * come from the device page size measured against reference constants; they size each media unit
 * and are passed on to page generation.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Entities.Printing;
using Ralsalor.Printing.GridReliant.Extensions;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class FixedDocumentService : IFixedDocumentService
    {
        /// <summary>
        /// Reference dimensions that each scale factor is divided by, e.g. a device PageWidth of
        /// 1050 gives a WidthFactor of 0.5.
        /// </summary>
        private const int PageWidthNumber = 2100;
        private const int PageHeightNumber = 2970;

        private readonly IPrintManagementService _printManagementService;
        private readonly IPageContentService _pageContentService;
        private readonly IPrinterHardwareMarginService _printerHardwareMarginService;

        public FixedDocumentService(
            IPrintManagementService printManagementService,
            IPageContentService pageContentService,
            IPrinterHardwareMarginService printerHardwareMarginService)
        {
            _printManagementService = printManagementService;
            _pageContentService = pageContentService;
            _printerHardwareMarginService = printerHardwareMarginService;
        }

        public FixedDocument CreateDocument(IList<IMarker> markers, IMedia media, ILaserPrintSettings laserPrintSettings)
        {
            IPrintDialogPrinterSettings printDialogPrinterSettings = laserPrintSettings.PrinterSettings;

            // A direct cast, so media whose dimension is not a paper sheet throws
            // InvalidCastException here.
            IPaperSheetMediaDimension paperSheetMediaDimension = (IPaperSheetMediaDimension)media.MediaDimension;

            // When fitting is needed, the grid accounts for the device's hardware margins;
            // otherwise it comes from the media dimension alone.
            GridDescription gridDescription = paperSheetMediaDimension.IsFitNeeded
                ? _printerHardwareMarginService.CalculateGridDescription(media.MediaDimension, laserPrintSettings.Device)
                : (GridDescription)GridDescription.Create(media.MediaDimension);

            // Cells per page, e.g. 3 columns by 4 rows gives 12.
            int count = gridDescription.Columns * gridDescription.Rows;

            // A marker with NumberOfCopies 2 yields two previews and one with 0 yields none. Each
            // copy is passed to CreateFor alone, inside a one-element list.
            IList<IMarkerPreviewViewModel> markerList = GenerateMarkerIndexExtension(markers
                                                                                        .SelectMany(x => Enumerable.Repeat(x, x.NumberOfCopies)).ToList()
                                                                                        .Select(x => new List<IMarker> { x })
                                                                                        .Select(x => _printManagementService.CreateFor(x, laserPrintSettings.DocumentTemplate, media, laserPrintSettings.MarkerListWithSettings, printDialogPrinterSettings)).ToList(), gridDescription);

            Size size = new Size(laserPrintSettings.Device.PageWidth, laserPrintSettings.Device.PageHeight);

            // Size holds doubles, so the division keeps fractions.
            ScaleFactorData ScaleFactorData = new ScaleFactorData(size.Width / PageWidthNumber, size.Height / PageHeightNumber);

            Size mediaUnitSize = GetMediaUnitSize(paperSheetMediaDimension, ScaleFactorData.WidthFactor, ScaleFactorData.HeightFactor);

            IEnumerable<IList<IMarkerPreviewViewModel>> markerChunks = markerList.Slice(count);

            FixedDocument fixedDocument = new FixedDocument();

            fixedDocument.DocumentPaginator.PageSize = size;

            foreach (IList<IMarkerPreviewViewModel> chunk in markerChunks)
            {
                // One page per chunk, in list order, all sharing the same size, grid and scale
                // factors.
                fixedDocument.Pages.Add(_pageContentService.GeneratePageContent(size, mediaUnitSize, chunk, gridDescription, printDialogPrinterSettings, ScaleFactorData, paperSheetMediaDimension));
            }

            return fixedDocument;
        }

        /// <summary>
        /// The first matching case wins, so a dimension that is both a PLL type and a paper sheet
        /// uses the detailed sizes. For example, DetailedWidth 5 with WidthFactor 0.5 gives 25. A
        /// plain paper sheet is not multiplied by 10, and any unmatched type gets a 0×0 size.
        /// </summary>
        private static Size GetMediaUnitSize(IMediaDimension mediaDimension, double WidthFactor, double HeightFactor)
        {
            switch (mediaDimension)
            {
                case IPllMediaDimension plMediaDimension:
                    {
                        return new Size(plMediaDimension.DetailedWidth * 10 * WidthFactor,
                            plMediaDimension.DetailedHeight * 10 * HeightFactor);
                    }
                case IPfMediaDimension pfMediaDimension:
                    {
                        return new Size(pfMediaDimension.DetailedWidth * 10 * WidthFactor,
                            pfMediaDimension.DetailedHeight * 10 * HeightFactor);
                    }
                case IPaperSheetMediaDimension _:
                    {
                        return new Size(mediaDimension.MediaWidth * WidthFactor, mediaDimension.MediaHeight * HeightFactor);
                    }
            }

            return new Size();
        }

        /// <summary>
        /// Assigns positions in row-major order and changes the view models in place. In a 2×2 grid
        /// this gives (0,0), (0,1), (1,0), (1,1), then (0,0) again. Previews of other types are
        /// skipped and do not advance the counters.
        /// </summary>
        private static IList<IMarkerPreviewViewModel> GenerateMarkerIndexExtension(IList<IMarkerPreviewViewModel> markerList, GridDescription gridDescription)
        {
            int rowCounter = 0;
            int columnCounter = 0;

            foreach (ILaserPrinterMarkerPreviewViewModel markerPreviewViewModel in markerList.OfType<ILaserPrinterMarkerPreviewViewModel>())
            {
                markerPreviewViewModel.Row = rowCounter;
                markerPreviewViewModel.Column = columnCounter++;

                if (columnCounter >= gridDescription.Columns)
                {
                    rowCounter++;
                    columnCounter = 0;

                    // Wrapping restarts positions after Columns × Rows previews, the same count
                    // used to slice pages.
                    if (rowCounter >= gridDescription.Rows)
                    {
                        rowCounter = 0;
                    }
                }

                // Flags every positioned preview for printing rather than on-screen display.
                markerPreviewViewModel.ViewModel.IsForPrinting = true;
            }

            return markerList;
        }
    }
}
