/*
 * Adapts the print dialog to the Falcon device: it accepts only the Falcon printer code, previews
 * through its one controller, estimates sheets from the media grid and hands markers on one per
 * group so none print in parallel.
 */
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.EngravingDevices.Print
{
    public class FalconPrinterPrintConnector : IPrintConnector
    {
        private const string DefaultPlaceholderImageName = "FalconPrinterPrintItemPreview";

        public bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Falcon;
        }

        /// <summary>
        /// Only one controller exists for falcon.
        /// </summary>
        public IMarkerPreviewViewModel UpdateControllerByPrintSettings(int printerId, IList<IMarkerController> controllers, IPrintDialogPrinterSettings printerSettings)
        {
            // An empty list throws NotSupportedException here; more than one controller makes
            // Single throw InvalidOperationException.
            if (controllers.Count == 0)
            {
                throw new NotSupportedException();
            }

            return new FalconMarkerPreviewViewModel(controllers.Single(), DefaultPlaceholderImageName);
        }

        public decimal CalculateExpectedMediaAmount(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var falconMediaDimension = (IPglMediaDimension)mediaDimension;
            // Cells to fill divided by cells per sheet, rounded up: markers with 3 and 2 copies, 2
            // job copies and a 3x2 grid give 10 / 6, so 2 sheets.
            return Math.Ceiling((decimal)(markers.Sum(m => m.NumberOfCopies) * copies) / (falconMediaDimension.Columns * falconMediaDimension.Rows));
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            // All markers must be printed one by one.
            return markers.Select(m => (IList<IMarker>)new List<IMarker> { m }).ToList();
        }
    }
}
