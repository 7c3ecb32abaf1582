/*
 * Describes an IPo dimension as a localized diameter range DiameterMin-DiameterMax and a localized
 * area label with CrossSection. For example, min 4, max 9 and cross section 6 give "<diameter>:
 * 4-9; <area>: 6".
 */
using System.Globalization;
using Ralsalor.Business.Extensions;
using Ralsalor.Business.Properties;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class PoMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{ 
			return dimension is IPoMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			var poDimension = (IPoMediaDimension)dimension;

			return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}-{2}; {3}: {4}",
				Resources.DimensionDescriptionDiameter, poDimension.DiameterMin, poDimension.DiameterMax,
				Resources.DimensionDescriptionArea, poDimension.CrossSection);
		}

	}
}
