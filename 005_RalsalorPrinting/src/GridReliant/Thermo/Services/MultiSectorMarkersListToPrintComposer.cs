/*
 * Builds the print sequence for media whose rows hold several sectors; each subclass supplies the
 * sector count. Blank markers with Id VoidMarkerId carry a blank-sector count in NumberOfCopies.
 * They are inserted so that a label whose frame cuts or perforates ends its row, and so that the
 * list ends on a full row. The dimension is cast to T, so callers select this composer through
 * IsSupported first.
 */
using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public abstract class MultiSectorMarkersListToPrintComposer<T> : IMarkerListComposer where T : IMediaDimension
    {
        private const int VoidMarkerId = -1;

        private readonly ISerializer _serializer;

        protected abstract int GetSectorsCount(T mediaDimension);
        public abstract bool IsSupported(IMediaDimension dimension);

        protected MultiSectorMarkersListToPrintComposer(ISerializer serializer)
        {
            _serializer = serializer;
        }

        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument, IMediaDimension mediaDimension, bool firstOnly, int copies, SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings)
        {
            // A sector count of zero makes the modulo in AddVoidMarker throw
            // DivideByZeroException.
            var sectorsCount = GetSectorsCount((T) mediaDimension);
            var outputList = new List<IMarker>();

            if (firstOnly)
            {
                if (!markers.Any())
                {
                    return outputList;
                }

                // Takes markers until their NumberOfCopies sum reaches one row; with 3 sectors and
                // markers of 2 and 2 copies both are taken, since the sum reaches 4.
                var formatsCount = 0;
                foreach (var marker in markers)
                {
                    formatsCount += marker.NumberOfCopies;
                    outputList.Add(marker);
                    if (formatsCount >= sectorsCount)
                    {
                        break;
                    }
                }

                // Here padding is skipped once the count has already gone past one row.
                return GetReplicatedList(outputList, mediaDimension, markingDocument.MarkerTemplate, true);
            }

            var replicatedList = GetReplicatedList(markers, mediaDimension, markingDocument.MarkerTemplate, false);
            if (sortingMode == SortingMode.Collated)
            {
                return GetSortedList(replicatedList, sectorsCount, copies);
            }

            // The replicated list ends on a full row, so each uncollated repetition starts on a
            // new row.
            for (var index = 0; index < copies; index++)
            {
                outputList.AddRange(replicatedList);
            }

            return outputList;
        }

        /// <summary>
        /// Skips void markers, so mid-list padding is dropped and the labels after it are still
        /// included. Each label is repeated copies times and then the final row is padded. For
        /// example, with 3 sectors, labels of 1 and 1 copies and copies = 2 give 4 formats, so a
        /// void marker of 2 is added.
        /// </summary>
        private IEnumerable<IMarker> GetSortedList(IEnumerable<IMarker> markers, int sectorsCount, int copies)
        {
            var outputList = new List<IMarker>();
            var markedCount = 0;
            foreach (var marker in markers)
            {
                if (marker.Id == VoidMarkerId)
                {
                    continue;
                }

                outputList.AddRange(Enumerable.Repeat(marker, copies));
                markedCount += marker.NumberOfCopies * copies;
            }

            AddVoidMarker(markedCount, sectorsCount, outputList, false);
            return outputList;
        }

        /// <summary>
        /// With 3 sectors, a cutting label of 1 copy is followed by a blank of 2. An uncut label of
        /// 1 then brings the count to 4, and the final call adds another blank of 2, for 6 sectors.
        /// </summary>
        private List<IMarker> GetReplicatedList(IEnumerable<IMarker> markers, IMediaDimension mediaDimension,
            IMarkerTemplate markerTemplate, bool invoice)
        {
            var outputList = new List<IMarker>();

            var sectorsCount = GetSectorsCount((T) mediaDimension);
            var formatsCount = 0;
            foreach (var marker in markers)
            {
                formatsCount += marker.NumberOfCopies;
                outputList.Add(marker);
                if (!ShouldReplicate(marker, markerTemplate))
                {
                    continue;
                }

                // When the count is already a multiple of sectorsCount, AddVoidMarker adds nothing
                // but returns sectorsCount; adding that leaves the remainder unchanged.
                formatsCount += AddVoidMarker(formatsCount, sectorsCount, outputList, invoice);
            }

            AddVoidMarker(formatsCount, sectorsCount, outputList, invoice);
            return outputList;
        }

        /// <summary>
        /// Returns the blank sectors needed to finish the current row, which is sectorsCount when
        /// the row is already full; a blank marker is added only for counts from 1 to sectorsCount
        /// minus 1. With omitIfLonger, a count past one row adds nothing and returns 0.
        /// </summary>
        private int AddVoidMarker(int formatsCount, int sectorsCount, List<IMarker> outputList, bool omitIfLonger)
        {
            if (omitIfLonger && formatsCount > sectorsCount)
            {
                return 0;
            }

            var missingFormatsCount = (sectorsCount - (formatsCount % sectorsCount));
            if (missingFormatsCount != 0 && missingFormatsCount != sectorsCount)
            {
                outputList.Add(new Marker
                {
                    NumberOfCopies = missingFormatsCount,
                    Id = VoidMarkerId
                });
            }

            return missingFormatsCount;
        }

        private bool ShouldReplicate(IMarker marker, IMarkerTemplate markerTemplate)
        {
            // Uses the marker's own template content and falls back to the document template when
            // the marker has none; Single throws unless exactly one frame setting is present.
            var frameSettings = _serializer.Deserialize<IList<IComponentSettings>>(marker.MarkerTemplate?.Content ?? markerTemplate.Content).OfType<IFrameSettings>().Single();
            // No cut and printed solid or dashed lines do not cause padding after a label; only
            // Cut and Perforate, which go through the media, do.
            return frameSettings.CutOption != CutOption.None && frameSettings.CutOption != CutOption.SolidLine && frameSettings.CutOption != CutOption.DashedLine;
        }
    }
}
