/*
 * Builds fixed documents for media whose dimension is an IDetailedSizeMediaDimension. All layout
 * and paging is left to the base class, and this class supplies only the item size; IsSupported
 * lets a caller choose this service from a set.
 */
using System.Windows;

using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class DetailedSheetFixedDocumentService : FixedDocumentServiceBase<IDetailedSizeMediaDimension>, IFixedDocumentService
    {
        public DetailedSheetFixedDocumentService(IPrintManagementService printManagementService, IPageContentService pageContentService, IPrinterHardwareMarginService printerHardwareMarginService)
            : base(printManagementService, pageContentService, printerHardwareMarginService)
        {
        }

        public bool IsSupported(IMedia media)
        {
            return media.MediaDimension is IDetailedSizeMediaDimension;
        }

        /// <summary>
        /// Unlike the grid cell built for IPllMediaDimension, this size uses neither the laminate
        /// height nor the vertical-placement swap.
        /// </summary>
        protected override Size GetMediaDimensionSize(IDetailedSizeMediaDimension mediaDimension)
        {
            var detailsWidthInMilliMeters = mediaDimension.DetailedWidth * 10;
            var detailsHeightInMilliMeters = mediaDimension.DetailedHeight * 10;

            return new Size(detailsWidthInMilliMeters, detailsHeightInMilliMeters);
        }
    }
}
