/*
 * Builds the ordered marker list for media that holds several markers per row or block, padding
 * rows with blank filler markers where cuts need them. The sector count per row comes from the
 * media dimension, and each marker's NumberOfCopies counts as the sectors it fills.
 * CreateMarkersListToPrint pads the input through AddFillerMarkers, which asks NeedsFillerMarkers
 * about each marker and gets counts from AddFiller. It then either repeats the padded list per
 * copy or passes it to RepeatCopies.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public class MultiSectorMarkersListToPrintComposer : IMarkerListComposer
    {
        /// <summary>
        /// Id given to blank padding markers; RepeatCopies skips them and keeps the real markers.
        /// </summary>
        private const int FillerMarkerId = -1;

        /// <summary>
        /// Used only to read template content in NeedsFillerMarkers.
        /// </summary>
        private readonly ISerializer _serializer;

        public MultiSectorMarkersListToPrintComposer(ISerializer serializer)
        {
            _serializer = serializer;
        }

        public bool IsSupported(IMediaDimension dimension)
        {
            switch (dimension)
            {
                case ILadderMediaDimension _:
                case IWmLadderMediaDimension _:
                    return true;
                case ICmMediaDimension cmMediaDimension:
                    // Cm media qualifies only when a row holds more than one marker.
                    return cmMediaDimension.MarkersPerRow > 1;
                default:
                    return false;
            }
        }

        /// <summary>
        /// When firstOnly is true, copies and sortingMode are ignored.
        /// </summary>
        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument, IMediaDimension mediaDimension, bool firstOnly, int copies,
            SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings)
        {
            var sectorsCount = GetSectorsCount(mediaDimension);
            var result = new List<IMarker>();

            if(firstOnly)
            {
                if (!markers.Any()) return result;

                var usedSectors = 0;
                // Takes markers until their sectors reach one block, so the last one can overrun
                // it: with 4 sectors and copies 1, 2, 3, the loop stops at a total of 6.
                foreach (var marker in markers)
                {
                    usedSectors += marker.NumberOfCopies;
                    result.Add(marker);
                    if(usedSectors >= sectorsCount) break;
                }

                // fillerOnly adds no padding where the running total already exceeds a block.
                return AddFillerMarkers(result, mediaDimension, markingDocument.MarkerTemplate, true);
            }

            var markersList = AddFillerMarkers(markers, mediaDimension, markingDocument.MarkerTemplate, false);

            if (sortingMode == SortingMode.SeparateCuts)
                return RepeatCopies(markersList, sectorsCount, copies);

            // A padded list A,B,filler taken twice gives A,B,filler,A,B,filler.
            for (var i = 0; i < copies; i++) 
                result.AddRange(markersList);

            return result;
        }

        /// <summary>
        /// Uses only real markers, each repeated copies times in a row, and pads once at the end:
        /// with 3 sectors and A, B at one copy each, copies 2 gives A,A,B,B (4 sectors) plus a
        /// filler of 2.
        /// </summary>
        private IEnumerable<IMarker> RepeatCopies(IEnumerable<IMarker> markers, int sectorsCount, int copies)
        {
            var result = new List<IMarker>();
            var totalCount = 0;
            foreach (var marker in markers)
            {
                // Skips fillers, so every real marker is repeated and padding is added once at
                // the end.
                if(marker.Id == FillerMarkerId) continue;
                result.AddRange(Enumerable.Repeat(marker, copies));
                totalCount += marker.NumberOfCopies * copies;
            }

            AddFiller(totalCount, sectorsCount, result, false);

            return result;
        }

        private IList<IMarker> AddFillerMarkers(IEnumerable<IMarker> markers, IMediaDimension mediaDimension, IMarkerTemplate markerTemplate, bool fillerOnly)
        {
            var result = new List<IMarker>();

            var sectorsCount = GetSectorsCount(mediaDimension);

            var totalUsedSectors = 0;
            foreach (var marker in markers)
            {
                totalUsedSectors += marker.NumberOfCopies;
                result.Add(marker);
                // The returned count is added even when AddFiller inserted nothing, and a full row
                // leaves total % sectorsCount unchanged.
                if (NeedsFillerMarkers(marker, markerTemplate))
                    totalUsedSectors += AddFiller(totalUsedSectors, sectorsCount, result, fillerOnly);
            }

            AddFiller(totalUsedSectors, sectorsCount, result, fillerOnly);

            return result;
        }

        private int AddFiller(int totalUsedSectors, int sectorsCount, IList<IMarker> result, bool fillerOnly)
        {
            if (fillerOnly && totalUsedSectors > sectorsCount) return 0;

            // Sectors left to finish the row: 6 used of 4 gives 4 - 2 = 2 fillers. With 8 used the
            // result is 4, a whole empty row, so no marker is added but 4 is still returned.
            var fillersCount = sectorsCount - totalUsedSectors % sectorsCount;
            if (fillersCount != 0 && fillersCount != sectorsCount)
                result.Add(new Marker { NumberOfCopies = fillersCount, Id = FillerMarkerId });

            return fillersCount;
        }


        private bool NeedsFillerMarkers(IMarker marker, IMarkerTemplate markerTemplate)
        {
            // The marker's own template takes precedence, and the document template is used when
            // the marker has none.
            var settings = _serializer.Deserialize<IList<IComponentSettings>>(marker.MarkerTemplate?.Content ?? markerTemplate.Content);

            // Single throws unless there is exactly one frame entry.
            var frameSettings = settings.OfType<IFrameSettings>().Single();

            // Every cut option except these three closes the row after the marker.
            return frameSettings.CutOption != CutOption.NoCut && frameSettings.CutOption != CutOption.SeparateCut && frameSettings.CutOption != CutOption.CutProductOnlyHorizontal;
        }

        private static int GetSectorsCount(IMediaDimension dimension)
        {
            switch (dimension)
            {
                case ILadderMediaDimension ladderMediaDimension:
                    return ladderMediaDimension.MarkerBlockSectorsCount;
                case IWmLadderMediaDimension wmLadderMediaDimension:
                    return wmLadderMediaDimension.MarkerBlockSectorsCount;
                case ICmMediaDimension cmMediaDimension:
                    return cmMediaDimension.MarkersPerRow;
                default:
                    // With one sector, 1 - total % 1 is always 1, which equals sectorsCount, so no
                    // filler is ever added.
                    return 1;
            }
        }
    }

}
