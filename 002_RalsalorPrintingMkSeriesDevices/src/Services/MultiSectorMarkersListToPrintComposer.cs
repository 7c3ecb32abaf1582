/*
 * Builds the print sequence for media holding several markers side by side, either ladder media or
 * CM media with more than one marker per row, where every printed block must fill all its sectors.
 * Markers are counted by NumberOfCopies and padded with filler markers (Id -1), so each block,
 * including each block that ends in a cut, is complete. Copies are then applied either by
 * repeating the padded list (collated) or by repeating each real marker and padding once at the
 * end (uncollated). A marker's cut setting is read by deserializing its own template or the
 * document template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class MultiSectorMarkersListToPrintComposer : IMarkerListComposer
    {
        private readonly ISerializer _serializer;

        public MultiSectorMarkersListToPrintComposer(ISerializer serializer)
        {
            _serializer = serializer;
        }

        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is ILadderMediaDimension || dimension is ICmMediaDimension cmMediaDimension && cmMediaDimension.MarkersPerRow > 1;
        }

        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument,
            IMediaDimension mediaDimension, bool firstOnly, int copies, SortingMode sortingMode,
            IPrintDialogPrinterSettings printerSettings)
        {
            var sectorsCount = GetSectorsCountFromMediaDimension(mediaDimension);
            var updated = new List<IMarker>();
            // Preview mode takes markers until their summed copies reach one block, e.g. with 3
            // sectors and copies 1,1,1,1 it takes the first three, and then pads the block. If the
            // markers taken overshoot the block, no filler is added.
            if (firstOnly)
            {
                if (!markers.Any())
                {
                    return updated;
                }
                var counter = 0;
                foreach (var marker in markers)
                {
                    counter += marker.NumberOfCopies;
                    updated.Add(marker);
                    if (counter >= sectorsCount)
                    {
                        break;
                    }
                }
                return ComposePrintList(updated, mediaDimension, markingDocument.MarkerTemplate, true);
            }

            var processedMarkers = ComposePrintList(markers, mediaDimension, markingDocument.MarkerTemplate, false);
            if (sortingMode == SortingMode.Uncollated)
            {
                return SortUncollated(processedMarkers, sectorsCount, copies);
            }

            // Collated: the padded list, fillers included, repeats as a unit, and since its total
            // is a multiple of sectorsCount each repetition starts on a fresh block.
            for (var i = 0; i < copies; i++)
            {
                updated.AddRange(processedMarkers);
            }
            return updated;
        }

        /// <summary>
        /// Each real marker is repeated documentCopies times in a row, and counter tracks the label
        /// total. For example, with 4 sectors, two markers of 1 copy each and 3 copies give 6
        /// labels and a filler of 2.
        /// </summary>
        private IEnumerable<IMarker> SortUncollated(IEnumerable<IMarker> markers, int sectorsCount, int documentCopies)
        {
            var updated = new List<IMarker>();
            var counter = 0;
            foreach (var marker in markers)
            {
                // Fillers are padding, not real labels. Fillers are dropped and one
                // fresh filler is added for the repeated total.
                if (marker.Id == -1)
                {
                    continue;
                }
                updated.AddRange(Enumerable.Repeat(marker, documentCopies));
                counter += marker.NumberOfCopies * documentCopies;
            }
            FillMarkersToFullSector(counter, sectorsCount, updated, false);

            return updated;
        }

        /// <summary>
        /// After any marker whose frame requests a cut, the block is closed with a filler so the
        /// next marker starts a new block. Adding the returned count keeps total a multiple of
        /// sectorsCount for later fills.
        /// </summary>
        private IList<IMarker> ComposePrintList(IEnumerable<IMarker> markers, IMediaDimension mediaDimension,
            IMarkerTemplate documentTemplate, bool isFirstOnly)
        {
            var updated = new List<IMarker>();
            var sectorsCount = GetSectorsCountFromMediaDimension(mediaDimension);
            var total = 0;
            foreach (var marker in markers)
            {
                total += marker.NumberOfCopies;
                updated.Add(marker);
                if (IsCutNeeded(marker, documentTemplate))
                {
                    total += FillMarkersToFullSector(total, sectorsCount, updated, isFirstOnly);
                }
            }
            FillMarkersToFullSector(total, sectorsCount, updated, isFirstOnly);
            
            return updated;
        }
        
        /// <summary>
        /// Returns the padding needed to reach the next multiple of sectorsCount and adds a filler
        /// only when that amount is non-zero and below a full block. With 4 sectors and counter 6,
        /// 6 % 4 = 2, so a filler of 2 is added and 2 is returned. Counter 8 adds nothing but
        /// returns 4, which leaves a running total that is still a multiple of 4. In preview mode
        /// an overshooting counter returns 0 without a filler.
        /// </summary>
        private int FillMarkersToFullSector(int counter, int sectorsCount, IList<IMarker> updated, bool isFirstOnly)
        {
            if (isFirstOnly && counter > sectorsCount)
            {
                return 0;
            }
            var copies = (sectorsCount - (counter % sectorsCount));
            if (copies != 0 && copies != sectorsCount)
            {
                updated.Add(new Marker { NumberOfCopies = copies, Id = -1});
            }
            return copies;
        }

        /// <summary>
        /// The marker's own template takes precedence over the document template. The content must
        /// contain exactly one frame setting, or Single throws. Every cut option other than None
        /// and CutConnection counts as a cut.
        /// </summary>
        private bool IsCutNeeded(IMarker marker, IMarkerTemplate documentTemplate)
        {
            var frameSettings = _serializer
                .Deserialize<IList<IComponentSettings>>(marker.MarkerTemplate?.Content ?? documentTemplate.Content)
                .OfType<IFrameSettings>()
                .Single();
            return !(frameSettings.CutOption == CutOption.None || frameSettings.CutOption == CutOption.CutConnection);
        }

        /// <summary>
        /// Ladder media use their block sector count, CM media their markers per row, and anything
        /// else a single sector.
        /// </summary>
        private static int GetSectorsCountFromMediaDimension(IMediaDimension dimension)
        {
            {
                switch (dimension)
                {
                    case ILadderMediaDimension ladder:
                        return ladder.MarkerBlockSectorsCount;
                    case ICmMediaDimension cm:
                        return cm.MarkersPerRow;
                    default:
                        return 1;
                }
            }
        }
    }
}
