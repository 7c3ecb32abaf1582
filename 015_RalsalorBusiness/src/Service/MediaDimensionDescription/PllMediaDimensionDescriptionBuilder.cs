/*
 * Describes an IPll dimension from its Detailed values, printed as stored without the
 * divide-by-ten scaling used elsewhere. Self-laminating media get a third part for the height with
 * laminate, giving "25x10x30" instead of "25x10".
 */
using System.Globalization;
using Ralsalor.Business.Extensions;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class PllMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is IPllMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			var pllDimension = (IPllMediaDimension)dimension;

			if (pllDimension.IsSelfLaminating)
			{
				return string.Format(CultureInfo.CurrentUICulture, "{0}x{1}x{2}", pllDimension.DetailedWidth, pllDimension.DetailedHeight,
					pllDimension.DetailedHeightWithLaminate);
			}

			return string.Format(CultureInfo.CurrentUICulture, "{0}x{1}", pllDimension.DetailedWidth, pllDimension.DetailedHeight);
		}

	}
}
