/*
 * Describes an IPhz dimension only by its localized diameter range, with a trailing semicolon and
 * no size part. For example, nominal 4 and final 6 give "<diameter>: 4-6;".
 */
using System.Globalization;
using Ralsalor.Business.Extensions;
using Ralsalor.Business.Properties;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class PhzMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is IPhzMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			var phzMedia = (IPhzMediaDimension)dimension;

			return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}-{2};",
				Resources.DimensionDescriptionDiameter, phzMedia.DiameterNominal, phzMedia.DiameterFinal);
		}

	}
}
