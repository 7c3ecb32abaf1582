/*
 * Supplies the laser printer's print connector, which names its preview template and estimates how
 * many sheets a job needs.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Print;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.LaserPrinters.Print
{
    public class LaserPrinterPrintConnector : SpoolingPrinterPrintConnector, IPrintConnector
    {
        protected override string PreviewTemplateName
        {
            get { return "IntegratedMarkerLaser"; }
        }

        public bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Laser;
        }

        public decimal CalculateExpectedMediaAmount(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var sheet = (IPaperSheetMediaDimension)mediaDimension;
            // The dimension must be a paper sheet or the cast throws. The marker copies are
            // summed, multiplied by the job copies, divided by the cells per sheet and rounded up;
            // e.g. 25 labels on a sheet of 4 by 6 give 2 sheets.
            return Math.Ceiling((decimal)(markers.Sum(m => m.NumberOfCopies) * copies) / (sheet.Rows * sheet.Columns));
        }
    }
}
