/*
 * Describes an IPltc dimension as the localized height label followed by MediaHeight / 10. With an
 * integral height this is integer division, so 125 prints 12.
 */
using System.Globalization;
using Ralsalor.Business.Extensions;
using Ralsalor.Business.Properties;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class PltcMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is IPltcMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Resources.DimensionDescriptionHeight,
				dimension.MediaHeight / 10);
		}
	}
}
