/*
 * Fallback builder that accepts any non-null dimension implementing none of the listed interfaces.
 * It prints height/10 and then width/10 as floats, so a height of 250 and a width of 1000 give
 * "25x100".
 */
using System.Globalization;
using Ralsalor.Business.Extensions;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class DefaultDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{
			// A new specific dimension interface must be added to this list, or this builder also
			// reports support for it.
			return dimension != null && dimension is not (IPpMediaDimension or IPoMediaDimension
				or IPltMediaDimension or IPllMediaDimension or IPhzMediaDimension
				or ILadderMediaDimension or IWmLadderMediaDimension or ICmMediaDimension
				or IPlnMediaDimension or IPltcMediaDimension or IDekMediaDimension or IPpqMediaDimension);
		}

		public string Build(IMediaDimension dimension)
		{
			return string.Format(CultureInfo.CurrentUICulture, "{0}x{1}", dimension.MediaHeight / 10f, dimension.MediaWidth / 10f);
		}

	}
}
