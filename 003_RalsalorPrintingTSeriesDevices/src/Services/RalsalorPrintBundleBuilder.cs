/*
 * Expands markers and print settings into an ordered list of print bundles. First-only mode yields
 * one bundle with a single copy of the first marker. Otherwise each marker's copy count times the
 * requested copies is split into bundles no larger than the subclass's limit. Stacked-image
 * sorting instead lists every marker once and repeats that whole list once per copy.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.TSeriesDevices.Model;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public abstract class RalsalorPrintBundleBuilder : IRalsalorPrintBundleBuilder
    {
        public IList<RalsalorPrintBundle> GenerateBundle(IList<IMarker> markers, IPrintSettings printSettings)
        {
            if (printSettings.FirstOnly)
            {
                List<RalsalorPrintBundle> markersPrint = new List<RalsalorPrintBundle>();

                if (markers.Any())
                {
                    markersPrint.Add(new RalsalorPrintBundle(markers.First(), 1));
                }
                return markersPrint;
            }

            if (printSettings.SortingMode != SortingMode.StackedImages)
            {
                return CreateCopyPattern(markers, printSettings.Copies);
            }

            return CreateSetPattern(markers, printSettings.Copies);
        }

        private IList<RalsalorPrintBundle> CreateCopyPattern(IEnumerable<IMarker> markers, int copies)
        {
            List<RalsalorPrintBundle> printBundleList = new List<RalsalorPrintBundle>();
            foreach (IMarker marker in markers)
            {
                // For a marker with 3 copies, 4 requested copies and a limit of 5, the 12 copies
                // become bundles of 5, 5 and 2; a product of zero still adds one bundle with 0
                // copies.
                int nrOfCopies = marker.NumberOfCopies * copies;
                while (nrOfCopies > MaxMarkerCopies)
                {
                    printBundleList.Add(new RalsalorPrintBundle(marker, MaxMarkerCopies));
                    nrOfCopies = nrOfCopies - MaxMarkerCopies;
                }
                printBundleList.Add(new RalsalorPrintBundle(marker, nrOfCopies));
            }
            return printBundleList;
        }

        private IList<RalsalorPrintBundle> CreateSetPattern(IEnumerable<IMarker> markers, int copies)
        {
            // The repeated list reuses the same bundle objects, so flagging the last one once
            // marks the end of every set.
            IList<RalsalorPrintBundle> printBundles = CreateCopyPattern(markers, 1);

            RalsalorPrintBundle lastPrintBundle = printBundles.LastOrDefault();

            if (lastPrintBundle != null)
            {
                lastPrintBundle.LastInSet = true;
            }

            List<RalsalorPrintBundle> printSets = new List<RalsalorPrintBundle>();
            for (int i = 0; i < copies; i++)
            {
                printSets.AddRange(printBundles);
            }
            return printSets;
        }

        /// <summary>
        /// Must be above zero, or the splitting loop never ends for a positive copy count.
        /// </summary>
        protected abstract int MaxMarkerCopies { get; }
    }
}
