/*
 * Computes the unprintable margin geometry and the grid layouts for paper sheets. The grid comes
 * from the one registered factory that supports the dimension. For sheets that need fitting and
 * have a known device, CalculateGridDescription then pushes the top padding down to a whole number
 * of rows below the printer's vertical origin. It also cuts the row count to what still fits.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <inheritdoc />
    /// <summary>
    /// Printer hardware margin service.
    /// </summary>
    public class PrinterHardwareMarginService : IPrinterHardwareMarginService
    {
        private readonly IGridDescriptionFactory[] _gridDescriptionFactories;

        /// <summary>
        /// Creates an instance of <see cref="PrinterHardwareMarginService"/>.
        /// </summary>
        /// <param name="gridDescriptionFactories">Grid description factory.</param>
        public PrinterHardwareMarginService(IGridDescriptionFactory[] gridDescriptionFactories)
        {
            _gridDescriptionFactories = gridDescriptionFactories;
        }

        #region Overrides

        /// <inheritdoc />
        public string CreateMarginGeometry(double pageWidth, double pageHeight, double originHorizontal, double originVertical)
        {
            // The usable rectangle is inset by the origins on both sides, and the excluded
            // difference is returned as a geometry string in invariant culture.
            var allPage = new RectangleGeometry(new Rect(new Point(0, 0), new Size(pageWidth, pageHeight)));
            var usablePage = new RectangleGeometry(new Rect(new Point(originHorizontal, originVertical), new Size(pageWidth - originHorizontal * 2, pageHeight - originVertical * 2)));

            var unPrintableMargin = Geometry.Combine(allPage, usablePage, GeometryCombineMode.Exclude, Transform.Identity);

            return unPrintableMargin.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc />
        public IGridDescription CalculateGridDescription(IPaperSheetMediaDimension mediaDimension, IDeviceViewModel device)
        {
            var gridDescription = InitiateGridDescription(mediaDimension);
            if (!mediaDimension.IsFitNeeded || device == null)
            {
                return gridDescription;
            }

            var spoolerDevice = (ISpoolerDeviceViewModel)device;
            // The origin is multiplied by the constant and by ten to get grid units, and a grid
            // whose top padding already lies below it is kept unchanged.
            if (gridDescription.Padding.Top > spoolerDevice.PrinterOriginVertical * 0.26458333333333334 * 10)
            {
                return gridDescription;
            }

            double singleRowHeight;
            if (mediaDimension is IDetailedSizeMediaDimension dt)
            {
                singleRowHeight = dt.DetailedHeight * 10;
            }
            else
            {
                singleRowHeight = mediaDimension.MediaHeight;
            }

            // The top padding is rounded up to a whole row height; e.g. a converted origin of 42
            // with rows 100 high gives a padding of 100. A sheet 2970 high then leaves 2970 - 42 -
            // 100 = 2828, which fits 28 rows.
            var newTopPadding = Math.Ceiling(spoolerDevice.PrinterOriginVertical * 0.26458333333333334 * 10 / singleRowHeight) * singleRowHeight;
            var totalHeightToSpread = mediaDimension.SheetHeight - spoolerDevice.PrinterOriginVertical * 0.26458333333333334 * 10 - newTopPadding;
            gridDescription.Rows = (int)Math.Floor(totalHeightToSpread / singleRowHeight);

            var newHeight = gridDescription.Rows * singleRowHeight;

            // Left and width are kept, and only the top and height change to the new row span.
            gridDescription.Padding = new Container(gridDescription.Padding.Left, newTopPadding, gridDescription.Padding.Width, newHeight);

            return gridDescription;
        }

        /// <inheritdoc />
        public IGridDescription InitiateGridDescription(IPaperSheetMediaDimension mediaDimension)
        {
            // Single throws unless exactly one factory supports the dimension.
            var factory = _gridDescriptionFactories.Single(f => f.IsSupported(mediaDimension));

            return factory.CreateFor(mediaDimension);
        }

        #endregion
    }
}
