/*
 * Builds a WM ladder dimension description from a resource pattern. It fills in the diameter and
 * length labels, the nominal and final diameters, the marker block sector count, and the media
 * width divided by ten as a decimal, so 1250 becomes 125.
 */
using System.Globalization;
using Ralsalor.Business.Model;
using Ralsalor.Business.Properties;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
    public class WmLadderMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
    {
        public bool IsSupported(IMediaDimension dimension) => dimension is IWmLadderMediaDimension;

        public string Build(IMediaDimension dimension)
        {
            // The cast throws for other dimension types, so IsSupported must be checked before
            // calling Build.
            var wmMediaDimension = (IWmLadderMediaDimension) dimension;

            return string.Format(CultureInfo.CurrentUICulture, Resources.DimensionDescriptionWMLadder,
                Resources.DimensionDescriptionDiameter,
                wmMediaDimension.DiameterNominal, wmMediaDimension.DiameterFinal,
                Resources.DimensionDescriptionLength, wmMediaDimension.MarkerBlockSectorsCount, wmMediaDimension.MediaWidth / 10M);
        }
    }
}
