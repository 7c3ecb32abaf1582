/*
 * Describes an IPp dimension as the DimensionDescriptionHeight resource label followed by the
 * unscaled Width value, for example "<label>: 12". The cast in Build requires an IPp dimension.
 */
using System.Globalization;
using Ralsalor.Business.Extensions;
using Ralsalor.Business.Properties;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class PpMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is IPpMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			var ppDimension = (IPpMediaDimension)dimension;

			return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}",
				Resources.DimensionDescriptionHeight, ppDimension.Width);
		}
	}
}
