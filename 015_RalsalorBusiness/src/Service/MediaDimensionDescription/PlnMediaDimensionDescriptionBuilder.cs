/*
 * Describes an IPln dimension as the localized diameter label followed by MediaHeight / 10. The
 * literal 10 is an integer, so an integral height of 125 prints 12.
 */
using System.Globalization;
using Ralsalor.Business.Extensions;
using Ralsalor.Business.Properties;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class PlnMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is IPlnMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Resources.DimensionDescriptionDiameter,
				dimension.MediaHeight / 10);
		}
	}
}
