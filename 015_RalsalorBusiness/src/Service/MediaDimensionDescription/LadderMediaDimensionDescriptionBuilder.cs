/*
 * Describes a ladder dimension as a localized diameter range plus a length made of
 * MarkerBlockSectorsCount and width/10. For example, nominal 4, final 6, 3 sectors and width 250
 * give "<diameter>: 4-6; <length>: 3x25".
 */
using System.Globalization;
using Ralsalor.Business.Extensions;
using Ralsalor.Business.Properties;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class LadderMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is ILadderMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			// The direct cast throws InvalidCastException for any other dimension type, so
			// IsSupported must be checked before Build.
			var ladderDimension = (ILadderMediaDimension)dimension;

			return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}-{2}; {3}: {4}x{5}",
				Resources.DimensionDescriptionDiameter, ladderDimension.DiameterNominal, ladderDimension.DiameterFinal,
				Resources.DimensionDescriptionLength, ladderDimension.MarkerBlockSectorsCount, ladderDimension.MediaWidth / 10m);
		}

	}
}
