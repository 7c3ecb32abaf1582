/*
 * Builds a WPF FixedDocument of marker tiles for one kind of media dimension, given by T.
 * CreateDocument turns each marker copy into its own preview item through the print management
 * service and lets the subclass arrange those items. It then cuts the arranged items into
 * page-sized chunks and renders each page with the one page content service that supports the
 * dimension. Subclasses supply the grid, the page and media sizes and the arrangement, and they
 * can call PlaceMarkersInRows to assign grid positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Extensions;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.Spooling.Services
{
    public abstract class FixedDocumentServiceBase<T> where T : IMediaDimension
    {
        #region Fields

        /// <summary>
        /// Tenths of a millimetre to device independent pixels: 96 px per inch divided by 254 tenths
        /// of a millimetre per inch, so 2100 (210 mm) becomes about 793.7 px.
        /// </summary>
        private const double DeviceIndependentPixelScale = 0.37795275590551186;

        private readonly IPrintManagementService _printManagementService;
        private readonly IPageContentService[] _pageContentServices;

        #endregion Fields

        #region Constructors

        protected FixedDocumentServiceBase(IPrintManagementService printManagementService, IPageContentService[] pageContentServices)
        {
            _printManagementService = printManagementService;
            _pageContentServices = pageContentServices;
        }

        #endregion Constructors

        #region Methodss
        public FixedDocument CreateDocument(IList<IMarker> markers, IMedia media, ISpoolerPrintSettings spoolerPrintSettings)
        {
            var printerSettings = spoolerPrintSettings.PrinterSettings;
            // The cast throws InvalidCastException when the media carries a dimension of a
            // different type than T.
            var dimension = (T)media.MediaDimension;

            var grid = CreateGridDescription(dimension, spoolerPrintSettings.Device);

            // A marker with NumberOfCopies 3 becomes three separate one-marker lists, so CreateFor
            // runs three times. A count of 0 drops the marker, and a negative count makes
            // Enumerable.Repeat throw.
            var items = markers.SelectMany(x => Enumerable.Repeat(x, x.NumberOfCopies))
                .Select(x => new List<IMarker> { x })
                .Select(x => _printManagementService.CreateFor(x, spoolerPrintSettings.DocumentTemplate,
                    media, spoolerPrintSettings.MarkerListWithSettings, printerSettings))
                .ToList();

            var documentItems = PopulatePreviewItems(items, grid, dimension);

            var tileSize = CreatePageSize(dimension, DeviceIndependentPixelScale);
            var mediaSize = GetMediaDimensionSize((T)media.MediaDimension);

            // The media size is scaled like the tile size, so a width of 2100 becomes about 793.7.
            var innerMediaDimension = new Size(
                mediaSize.Width * DeviceIndependentPixelScale,
                mediaSize.Height * DeviceIndependentPixelScale);

            // The chunk size is the number of grid cells: a grid of 3 columns and 4 rows gives
            // chunks of 12 items.
            var pages = documentItems.Slice(grid.Columns * grid.Rows).ToList();

            FixedDocument document = new FixedDocument();
            document.DocumentPaginator.PageSize = tileSize;

            // The same PrinterPageInfo instance goes to every GeneratePageContent call, and only
            // CurrentPage changes between calls.
            var pageInfo = new PrinterPageInfo
            {
                Width = tileSize.Width,
                Height = tileSize.Height,
                PagesCount = pages.Count
            };

            // Single throws if no page content service supports the dimension, or if more than one
            // does.
            var pageContentService = _pageContentServices.Single(x => x.IsSupported(dimension));

            for (int index = 0; index < pages.Count; index++)
            {
                // Page numbers are one-based, so the first of 3 pages is reported as 1 of 3.
                pageInfo.CurrentPage = index + 1;
                document.Pages.Add(pageContentService.GeneratePageContent(
                    pageInfo, innerMediaDimension, pages[index], grid, printerSettings, DeviceIndependentPixelScale, dimension));
            }

            return document;
        }


        #endregion Methodss

        #region Protected methods


        /// <summary>
        /// Assigns positions left to right and then top to bottom. The column wraps at
        /// grid.Columns, and the row wraps to 0 at grid.Rows, so each new page starts again at
        /// (0,0). With a 2 by 2 grid, five items get (0,0), (0,1), (1,0), (1,1) and (0,0). Items
        /// that are not grid view models are skipped and do not advance the position. The same list
        /// is returned after it is changed in place.
        /// </summary>
        protected IList<IMarkerPreviewViewModel> PlaceMarkersInRows(IList<IMarkerPreviewViewModel> items, IGridDescription grid)
        {
            int row = 0;
            int column = 0;

            foreach (var markerInGrid in items.OfType<ViewModels.IMarkerInGridPreviewViewModel>())
            {
                markerInGrid.Row = row;
                markerInGrid.Column = column++;

                if (column >= grid.Columns)
                {
                    row++;
                    column = 0;
                    if (row >= grid.Rows)
                    {
                        row = 0;
                    }
                }
                markerInGrid.ViewModel.IsForPrinting = true;
            }
            return items;
        }

        protected abstract IGridDescription CreateGridDescription(T dimension, IDeviceViewModel device);

        protected abstract Size CreatePageSize(T dimension, double scale);

        protected abstract Size GetMediaDimensionSize(T dimension);

        protected abstract IEnumerable<IMarkerPreviewViewModel> PopulatePreviewItems(IList<IMarkerPreviewViewModel> preview, IGridDescription grid, T mediaDimension);

        #endregion Protected methods
    }
}
