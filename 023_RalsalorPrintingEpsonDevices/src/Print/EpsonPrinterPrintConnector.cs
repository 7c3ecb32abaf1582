/*
 * Print connector for the Epson printer: builds the preview model for a single marker controller,
 * estimates how many media units a job needs, and splits markers so each is printed on its own.
 */
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Norbeza.Core.Components.Models.Ralsalor;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;
using Ralsalor.Printing.EpsonDevices.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.EpsonDevices.Print
{
    public class EpsonPrinterPrintConnector : IPrintConnector
    {
        private const string SequenceDefinitionHelpKey = "EpsonPrinterPrintItemPreview";

        #region IPrintConnector Members

        public bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Epson;
        }

        public IMarkerPreviewViewModel UpdateControllerByPrintSettings(
            int printerId, IList<IMarkerController> controllers, IPrintDialogPrinterSettings printerSettings)
        {
            // An empty list throws NotSupportedException here and Single throws
            // InvalidOperationException for more than one controller, so exactly one is accepted.
            if (controllers.Count == 0)
            {
                throw new NotSupportedException();
            }

            return new EpsonMarkerPreviewViewModel(controllers.Single(), SequenceDefinitionHelpKey);
        }

        public decimal CalculateExpectedMediaAmount(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var matrixStripMediaDimension = (IMatrixStripMediaDimension) mediaDimension;

            // Total labels (sum of NumberOfCopies, times copies) over labels per media unit
            // (Columns × Rows × RowSectorsCount), rounded up; copies 3 and 2 with copies 2 give
            // 10, a 2 × 4 × 1 media holds 8, and 10 / 8 = 1.25 becomes 2. A zero divisor throws
            // DivideByZeroException.
            return Math.Ceiling((decimal) (markers.Sum(item => item.NumberOfCopies) * copies)
                                / (matrixStripMediaDimension.Columns * matrixStripMediaDimension.Rows
                                   * matrixStripMediaDimension.RowSectorsCount));
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            // Each marker becomes its own one-element group; an empty input gives an empty list.
            return markers.Select(item => new List<IMarker> {item}).ToList<IList<IMarker>>();
        }

        #endregion
    }
}
