/*
 * Supplies the paper sheet steps of the fixed document base class. It accepts media whose
 * dimension is a paper sheet and delegates the grid to the hardware margin service. Page size is
 * the sheet size times the scale, and preview markers are placed row by row.
 */
using System.Collections.Generic;
using System.Windows;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <inheritdoc />
    /// <summary>
    /// Defines methods used to support conversion of print setup into fixed document.
    /// </summary>
    public class PaperSheetFixedDocumentService : FixedDocumentServiceBase<IPaperSheetMediaDimension>, IFixedDocumentService
    {
        private readonly IPrinterHardwareMarginService _printerHardwareMarginService;

        public PaperSheetFixedDocumentService(IPrintManagementService printManagementService, IPageContentService[] pageContentServices, IPrinterHardwareMarginService printerHardwareMarginService) : base(printManagementService, pageContentServices)
        {
            _printerHardwareMarginService = printerHardwareMarginService;
        }

        /// <inheritdoc />
        public bool IsSupported(IMedia media)
        {
            return media.MediaDimension is IPaperSheetMediaDimension;
        }

        /// <inheritdoc />
        protected override IGridDescription CreateGridDescription(IPaperSheetMediaDimension dimension, IDeviceViewModel device)
        {
            // Passing the device lets the margin service move the grid below the printer's top
            // origin when the sheet needs fitting.
            return _printerHardwareMarginService.CalculateGridDescription(dimension, device);
        }

        /// <inheritdoc />
        protected override Size CreatePageSize(IPaperSheetMediaDimension dimension, double scale)
        {
            // E.g. a sheet of 2100 by 2970 at scale 0.5 gives a page of 1050 by 1485.
            return new Size(dimension.SheetWidth * scale, dimension.SheetHeight * scale);
        }

        /// <inheritdoc />
        protected override Size GetMediaDimensionSize(IPaperSheetMediaDimension dimension)
        {
            // Multiplying by ten puts detailed sizes in the same units as MediaWidth and
            // MediaHeight; e.g. a detailed width of 50 becomes 500.
            if (dimension is IDetailedSizeMediaDimension dms)
            {
                //Size is represented in mm
                return new Size(dms.DetailedWidth * 10, dms.DetailedHeight * 10);
            }

            //Size is represented in 0.1mm
            return new Size(dimension.MediaWidth, dimension.MediaHeight);
        }

        /// <summary>
        /// Markers are laid out over the computed grid by the base class's row placement.
        /// </summary>
        protected override IEnumerable<IMarkerPreviewViewModel> PopulatePreviewItems(IList<IMarkerPreviewViewModel> preview, IGridDescription grid, IPaperSheetMediaDimension mediaDimension)
        {
            return PlaceMarkersInRows(preview, grid);
        }
    }
}
