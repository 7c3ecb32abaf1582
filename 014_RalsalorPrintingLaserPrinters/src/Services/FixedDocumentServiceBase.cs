/*
 * Turns a list of markers into a paged WPF FixedDocument for a laser sheet. Each marker is
 * repeated by its copy count, each copy gets its own preview view model, and the copies are given
 * grid positions. They are then cut into pages of Columns × Rows items, and each page is rendered
 * by the page content service. Derived classes supply only the item size for their dimension type
 * T. The media dimension is cast both to IPaperSheetMediaDimension and to T, so it must be both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public abstract class FixedDocumentServiceBase<T>
        where T : IMediaDimension
    {
        private readonly IPrintManagementService _printManagementService;
        private readonly IPageContentService _pageContentService;
        private readonly IPrinterHardwareMarginService _printerHardwareMarginService;

        protected FixedDocumentServiceBase(IPrintManagementService printManagementService, IPageContentService pageContentService, IPrinterHardwareMarginService printerHardwareMarginService)
        {
            _printManagementService = printManagementService;
            _pageContentService = pageContentService;
            _printerHardwareMarginService = printerHardwareMarginService;
        }

        public FixedDocument CreateDocument(IList<IMarker> markers, IMedia media, ILaserPrintSettings laserPrintSettings)
        {
            var printDialogPrinterSettings = laserPrintSettings.PrinterSettings;
            var paperSheetMediaDimension = (IPaperSheetMediaDimension) media.MediaDimension;
            // When the sheet needs fitting, the grid comes from the hardware margin service for
            // the chosen device. Otherwise it comes straight from the dimension through
            // GridDescription.Create, which throws for unknown kinds.
            var gridDescription = paperSheetMediaDimension.IsFitNeeded
                ? _printerHardwareMarginService.CalculateGridDescription(paperSheetMediaDimension, laserPrintSettings.Device)
                : GridDescription.Create(media.MediaDimension);
            var itemsPerPage = gridDescription.Columns * gridDescription.Rows;

            // A marker with NumberOfCopies 3 gives three entries and one with 0 gives none; a
            // negative count makes Enumerable.Repeat throw ArgumentOutOfRangeException. Each copy
            // is passed to CreateFor as a one-item list.
            var items = SetMarkersIndexes(markers.SelectMany(marker => Enumerable.Repeat(marker, marker.NumberOfCopies))
                .Select(marker => _printManagementService.CreateFor(new List<IMarker> { marker }, laserPrintSettings.DocumentTemplate, media, laserPrintSettings.MarkerListWithSettings, printDialogPrinterSettings))
                .ToList(), gridDescription);
            // At 96 units per inch and 254 tenths of a millimetre per inch, this turns
            // tenth-millimetre sizes into WPF device-independent units. For example, SheetWidth
            // 2100 becomes 2100 × 96 / 254 ≈ 793.7.
            const double dpiScalar = 96 / 254D;
            var pageSize = new Size(paperSheetMediaDimension.SheetWidth * dpiScalar, paperSheetMediaDimension.SheetHeight * dpiScalar);
            var itemSize = GetMediaDimensionSize((T) media.MediaDimension);
            var itemContainerSize = new Size(itemSize.Width * dpiScalar, itemSize.Height * dpiScalar);
            // Each slice of itemsPerPage items becomes one page in the loop below.
            var sheets = items.Slice(itemsPerPage);

            var fixedDocument = new FixedDocument();
            fixedDocument.DocumentPaginator.PageSize = pageSize;

            foreach (var sheet in sheets)
            {
                fixedDocument.Pages.Add(_pageContentService.GeneratePageContent(pageSize, itemContainerSize, sheet, gridDescription, printDialogPrinterSettings, dpiScalar, paperSheetMediaDimension));
            }

            return fixedDocument;
        }

        /// <summary>
        /// Assigns positions row by row. Column runs from 0 to Columns − 1, then the row advances,
        /// and the row wraps to 0 after Rows, so positions start again on every page to match the
        /// Columns × Rows slicing. With 2 × 2 the positions are (0,0), (0,1), (1,0), (1,1), then
        /// (0,0) again. Items that are not laser marker view models are skipped and do not move the
        /// position, and the same list is returned.
        /// </summary>
        private static IEnumerable<IMarkerPreviewViewModel> SetMarkersIndexes(IList<IMarkerPreviewViewModel> items, GridDescription gridDescription)
        {
            var row = 0;
            var column = 0;
            foreach (var item in items.OfType<ILaserPrinterMarkerPreviewViewModel>())
            {
                item.Row = row;
                item.Column = column++;
                if (column >= gridDescription.Columns)
                {
                    row++;
                    column = 0;
                    if (row >= gridDescription.Rows)
                    {
                        row = 0;
                    }
                }
                ((IMarkerPreviewViewModel) item).ViewModel.IsForPrinting = true;
            }
            return items;
        }

        /// <summary>
        /// Returns the item size in the same units as the sheet, before the 96/254 scaling.
        /// </summary>
        protected abstract Size GetMediaDimensionSize(T mediaDimension);
    }
}
