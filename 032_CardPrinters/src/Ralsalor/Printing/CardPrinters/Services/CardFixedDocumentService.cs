using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.CardPrinters.Services
{
    /// <summary>
    /// Lays the markers out on card pages: one page per card, the markers on the card's grid.
    /// </summary>
    public class CardFixedDocumentService : FixedDocumentServiceBase<ICardMediaDimension>, IFixedDocumentService
    {
        private readonly IGridDescriptionFactory[] _gridDescriptionFactories;

        public CardFixedDocumentService(IPrintManagementService printManagementService, IPageContentService[] pageContentServices, IGridDescriptionFactory[] gridDescriptionFactories)
            : base(printManagementService, pageContentServices)
        {
            _gridDescriptionFactories = gridDescriptionFactories;
        }

        public bool IsSupported(IMedia media)
        {
            return media.MediaDimension is ICardMediaDimension;
        }

        /// <summary>
        /// Exactly one factory must support the card; the printer's origin is not used, since card
        /// printers print to the edge.
        /// </summary>
        protected override IGridDescription CreateGridDescription(ICardMediaDimension dimension, IDeviceViewModel device)
        {
            return _gridDescriptionFactories.Single(x => x.IsSupported(dimension)).CreateFor(dimension);
        }

        /// <summary>
        /// The page is the whole card.
        /// </summary>
        protected override Size CreatePageSize(ICardMediaDimension dimension, double scale)
        {
            return new Size(dimension.CardWidth * scale, dimension.CardHeight * scale);
        }

        /// <summary>
        /// The marker size, in 0.1 mm.
        /// </summary>
        protected override Size GetMediaDimensionSize(ICardMediaDimension dimension)
        {
            return new Size(dimension.MediaWidth, dimension.MediaHeight);
        }

        protected override IEnumerable<IMarkerPreviewViewModel> PopulatePreviewItems(IList<IMarkerPreviewViewModel> preview, IGridDescription grid, ICardMediaDimension mediaDimension)
        {
            return mediaDimension.IsColumnPlacement ? PlaceMarkersInColumns(preview, grid) : PlaceMarkersInRows(preview, grid);
        }

        /// <summary>
        /// Items fill the grid top to bottom, left to right, and the column wraps back to 0 after
        /// the last column so each card restarts at the top left.
        /// </summary>
        private static IList<IMarkerPreviewViewModel> PlaceMarkersInColumns(IList<IMarkerPreviewViewModel> items, IGridDescription grid)
        {
            int row = 0;
            int column = 0;

            foreach (var markerInGrid in items.OfType<IMarkerInGridPreviewViewModel>())
            {
                markerInGrid.Row = row++;
                markerInGrid.Column = column;

                if (row >= grid.Rows)
                {
                    column++;
                    row = 0;
                    if (column >= grid.Columns)
                    {
                        column = 0;
                    }
                }
                markerInGrid.ViewModel.IsForPrinting = true;
            }
            return items;
        }
    }
}
