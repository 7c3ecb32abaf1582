/*
 * Builds a serialized marker template for media whose dimension is a ladder dimension.
 * BuildTemplate turns column counts into equal horizontal percentage shares, and the ladder's
 * block and margin measures into vertical percentage arrays for the front and, when needed, the
 * back. It hands all four arrays to the first grid builder that accepts the double-sided Mk10Dh
 * flag, passes the grid to GenerateLadder and serializes the result.
 */
using System;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Markers.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.TemplateBuilders
{
    [CLSCompliant(false)]
    public class LadderMediaTemplateBuilder : ITemplateBuilder
    {
        private readonly IMarkerComponentSettingsGenerator m_markerComponentSettingsGenerator;
        private readonly IComponentSettingsGridBuilder[] m_componentSettingsGridBuilders;
        private readonly ISerializer m_serializer;

        public LadderMediaTemplateBuilder(
            IMarkerComponentSettingsGenerator markerComponentSettingsGenerator,
            ISerializer serializer,
            IComponentSettingsGridBuilder[] componentSettingsGridBuilders)
        {
            m_markerComponentSettingsGenerator = markerComponentSettingsGenerator;
            m_serializer = serializer;
            m_componentSettingsGridBuilders = componentSettingsGridBuilders;
        }

        public bool IsSupported(IMedia media)
        {
            return media.MediaDimension is ILadderMediaDimension;
        }

        public string BuildTemplate(int rows, int cols, int backRows, int backColumns, IMedia media, int deviceId, bool doubleSide)
        {
            // The marker perimeter is a tenth of the media width, so a width of 210 gives 21.
            decimal markerPerimeterPercentage = (decimal)media.MediaDimension.MediaWidth / 10;
            var mediaDimension = media.MediaDimension as ILadderMediaDimension;

            decimal[] markersHorizontal = GetPercentageValues(cols).ToArray();
            // The back arrays are filled for double-sided printing or for any Mk10Dh job, even a
            // single-sided one; otherwise they stay empty and the grid gets no back markers.
            decimal[] backMarkersHorizontal = doubleSide || deviceId == PrintersCodes.Mk10Dh ? GetPercentageValues(backColumns).ToArray() : new decimal[0];

            decimal[] markersVertical = GetLadderMarginAndPercentages(mediaDimension, 1, rows);
            decimal[] backMarkersVertical = doubleSide || deviceId == PrintersCodes.Mk10Dh
                ? GetLadderBackMarginAndPercentages(mediaDimension, 1, backRows)
                : new decimal[0];

            // The grid builder is chosen only by whether this is a double-sided Mk10Dh job. If the
            // array is null or no builder matches, the grid is null and null goes to
            // GenerateLadder.
            var gridBuilder = m_componentSettingsGridBuilders
                ?.FirstOrDefault(x => x.IsSupported(deviceId == PrintersCodes.Mk10Dh && doubleSide));
            var componentSettingssGrid = gridBuilder?.Build(
                markersVertical, markersHorizontal, backMarkersVertical, backMarkersHorizontal);

            var components = m_markerComponentSettingsGenerator
                .GenerateLadder(markerPerimeterPercentage, 1, 0, componentSettingssGrid);

            return m_serializer.Serialize(components);
        }

        /// <summary>
        /// Returns rows + 2 percentages of the media height less vrt at each end: a top margin, one
        /// equal row share of the marker block, and a bottom margin. For example, height 100 and
        /// vrt 10 give min 80, and block height 40 with 4 rows gives p 50, so each row gets 12.5.
        /// With rows 0 only the two margins remain.
        /// </summary>
        private static decimal[] GetLadderMarginAndPercentages(
            ILadderMediaDimension ladderMediaDimension, decimal verticalMargin, int rows)
        {
            decimal vrt = verticalMargin * 10;

            ILadderMediaDimension m = ladderMediaDimension;
            decimal[] marginAndPercentages = new decimal[rows + 1 + 1];
            decimal min = m.MediaHeight - vrt * 2;
            marginAndPercentages[0] = (((m.MarkerBlockMarginTop + m.MarkerBlockVoidVertical) - vrt) / min) * 100;
            decimal p = (m.MarkerBlockHeight / min) * 100;
            for (int i = 1; i < (rows + 1); i++)
            {
                marginAndPercentages[i] = p / rows;
            }

            marginAndPercentages[marginAndPercentages.Length - 1] =
                        (((m.MarkerBlockMarginBottom + m.MarkerBlockVoidVertical) - vrt) / min) * 100;
            return marginAndPercentages;
        }

        /// <summary>
        /// Returns rows + 3 values. The top region is split at a fixed 40: index 0 runs from vrt to
        /// 40 and index 1 from 40 to the block top, so the row shares start at index 2.
        /// </summary>
        private static decimal[] GetLadderBackMarginAndPercentages(
            ILadderMediaDimension ladderMediaDimension, decimal verticalMargin, int rows)
        {
            decimal vrt = verticalMargin * 10;

            ILadderMediaDimension m = ladderMediaDimension;
            decimal[] marginAndPercentages = new decimal[rows + 1 + 2];
            decimal min = m.MediaHeight - vrt * 2;
            marginAndPercentages[0] = ((40 - vrt) / min) * 100;
            marginAndPercentages[1] = (((m.MarkerBlockMarginTop + m.MarkerBlockVoidVertical) - 40) / min) * 100;
            decimal p = (m.MarkerBlockHeight / min) * 100;
            for (int i = 2; i < (rows + 2); i++)
            {
                marginAndPercentages[i] = p / rows;
            }

            marginAndPercentages[marginAndPercentages.Length - 1] =
                        (((m.MarkerBlockMarginBottom + m.MarkerBlockVoidVertical) - vrt) / min) * 100;

            return marginAndPercentages;
        }

        /// <summary>
        /// Yields markers equal shares of 100, so 3 gives three values of 33.33…; 0 yields nothing
        /// and never divides.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<decimal> GetPercentageValues(int markers)
        {
            for (int i = 0; i < markers; i++)
            {
                yield return 100m / markers;
            }
        }
    }
}
