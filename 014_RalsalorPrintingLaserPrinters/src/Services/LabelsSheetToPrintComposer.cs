using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.LaserPrinters.Model;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <summary>
    /// Arranges markers for a label sheet: repeats them for the copies, then pads the front with
    /// empty labels so printing begins at the chosen row and column of the first sheet.
    /// </summary>
    public class LabelsSheetToPrintComposer : IMarkerListComposer
    {
        private const int VoidMarkerId = -1;

        private readonly IEmptyTemplateFactory _emptyTemplateFactory;

        public LabelsSheetToPrintComposer(IEmptyTemplateFactory emptyTemplateFactory)
        {
            _emptyTemplateFactory = emptyTemplateFactory;
        }

        public bool IsSupported(IMediaDimension dimension) => dimension is IPaperSheetMediaDimension;

        /// <summary>
        /// Assumes sheet media and laser settings; other types fail the casts. Each entry is
        /// printed NumberOfCopies times by the fixed document service, so the padding is one empty
        /// marker with a copy per skipped label.
        /// </summary>
        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument, IMediaDimension mediaDimension, bool firstOnly,
            int copies, SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings)
        {
            var result = new List<IMarker>();
            if (markers.Count < 1)
            {
                return result;
            }

            var sheet = (IPaperSheetMediaDimension)mediaDimension;
            var laserSettings = (ILaserPrintDialogPrinterSettings)printerSettings;

            if (firstOnly)
            {
                result.Add(markers[0]);
            }
            // Without sorting the whole set repeats: A B A B. With sorting each marker is repeated
            // in place: A A B B.
            else if (sortingMode == SortingMode.Uncollated)
            {
                for (var index = 0; index < copies; index++)
                {
                    result.AddRange(markers);
                }
            }
            else
            {
                foreach (var marker in markers)
                {
                    result.AddRange(Enumerable.Repeat(marker, copies));
                }
            }

            // The sheet is filled row by row: row 2, column 3 of a 4-column sheet leaves 4 + 2
            // labels empty.
            var startPosition = sheet.Columns * (laserSettings.PrintStartRow - 1) + laserSettings.PrintStartColumn - 1;
            if (startPosition > 0)
            {
                result.Insert(0, new Marker
                {
                    Id = VoidMarkerId,
                    NumberOfCopies = startPosition,
                    MarkerTemplate = _emptyTemplateFactory.CreateEmptyTemplate(markingDocument.MarkerTemplate)
                });
            }

            return result;
        }
    }
}
