using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Factories;

namespace Ralsalor.Printing.Spooling.Services
{
    /// <summary>
    /// Arranges markers for media of several labels a page (label sheets, cards): repeats them for
    /// the copies, then pads the front with empty labels so printing begins at the chosen start
    /// position of the first page.
    /// </summary>
    public abstract class LabelsToPrintComposerBase : IMarkerListComposer
    {
        private const int VoidMarkerId = -1;

        private readonly IEmptyTemplateFactory _emptyTemplateFactory;

        protected LabelsToPrintComposerBase(IEmptyTemplateFactory emptyTemplateFactory)
        {
            _emptyTemplateFactory = emptyTemplateFactory;
        }

        public abstract bool IsSupported(IMediaDimension dimension);

        /// <summary>
        /// Each entry is printed NumberOfCopies times by the document service, so the padding is
        /// one empty marker with a copy per skipped label.
        /// </summary>
        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument, IMediaDimension mediaDimension,
            bool firstOnly, int copies, SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings)
        {
            var result = new List<IMarker>();
            if (markers.Count < 1)
            {
                return result;
            }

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

            var startPosition = GetStartPosition(mediaDimension, printerSettings);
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

        /// <summary>
        /// The labels left empty before the start position; the media and settings are those of
        /// the supported media, other types fail the casts.
        /// </summary>
        protected abstract int GetStartPosition(IMediaDimension mediaDimension, IPrintDialogPrinterSettings printerSettings);
    }
}
