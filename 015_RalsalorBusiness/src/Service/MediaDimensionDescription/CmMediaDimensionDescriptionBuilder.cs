/*
 * Formats an ICm dimension as width x height in tenths of the stored units. Codes listed in
 * SupportedSizes are shown exactly; all other sizes are snapped to a multiple of 5, the width by
 * rounding and the height by flooring.
 */
using System;
using System.Globalization;
using System.Linq;
using Ralsalor.Business.Extensions;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class CmMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		private readonly string[] SupportedSizes = { MediaSizeCodes.BL_POLE_S };

		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is ICmMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			var isSupportedSize = SupportedSizes.Contains(dimension.Code);
			// Math.Round on a decimal rounds halves to even. A width of 1234 gives 24.68, then 25,
			// then 125, but a width of 125 gives 2.5, then 2, then 10.
			decimal roundedWidth = isSupportedSize ? dimension.MediaWidth / 10m : Math.Round((decimal)dimension.MediaWidth / 50) * 5;
			decimal roundedHeight = isSupportedSize ? dimension.MediaHeight / 10m : Math.Floor((decimal)dimension.MediaHeight / 50) * 5;

			return string.Format(CultureInfo.CurrentUICulture, "{0}x{1}", roundedWidth, roundedHeight);
		}

	}
}
