/*
 * Describes PPQ media dimensions as a width-by-height string, with each value divided by ten as a
 * float.
 */
using System.Collections.Generic;
using System.Globalization;
using Ralsalor.Business.Model;
using Ralsalor.Business.Properties;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
    public class PpqMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
    {
        /// <summary>
        /// Listed heights and widths are replaced by substitute values; any value not in the maps
        /// passes through unchanged.
        /// </summary>
        private readonly IDictionary<int, int> _PPQHeightToMachineSubstituteHeightMap = new Dictionary<int, int>
        {
            {350, 380},
            {80, 100}
        };

        private readonly IDictionary<int, int> _PPQWidthToMachineSubstituteWidthMap = new Dictionary<int, int>
        {
            {770, 600},
            {910, 750}
        };

        public bool IsSupported(IMediaDimension dimension) => dimension is IPpqMediaDimension;

        public string Build(IMediaDimension dimension)
        {
            // The cast throws for other dimension types, so IsSupported must be checked first.
            var ppqMediaDimension = (IPpqMediaDimension) dimension;

            var machineHeight = _PPQHeightToMachineSubstituteHeightMap.TryGetValue(dimension.MediaHeight, out var substituteHeight)
                ? substituteHeight
                : dimension.MediaHeight;
            var machineWidth = _PPQWidthToMachineSubstituteWidthMap.TryGetValue(dimension.MediaWidth, out var substituteWidth)
                ? substituteWidth
                : dimension.MediaWidth;
            // Substitutes apply only to horizontal media, while vertical media use the raw height
            // and then the width. For example, width 770 and height 350 give 60 and 38 when
            // horizontal, and 35 and 77 when vertical.
            return ppqMediaDimension.IsHorizontal
                ? string.Format(CultureInfo.CurrentUICulture, Resources.DimensionDescriptionPPQWxH, machineWidth / 10f, machineHeight / 10f)
                : string.Format(CultureInfo.CurrentUICulture, Resources.DimensionDescriptionPPQWxH, dimension.MediaHeight / 10f, dimension.MediaWidth / 10f);
        }
    }
}
