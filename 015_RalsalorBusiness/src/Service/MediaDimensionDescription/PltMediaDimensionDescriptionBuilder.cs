/*
 * Describes an IPlt dimension as width/10 by height/10, adding HeightWithLaminate/10 as a third
 * part for cable labels. It then appends the column count in parentheses when there is more than
 * one column.
 */
using System.Globalization;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
	public class PltMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
	{
		public bool IsSupported(IMediaDimension dimension)
		{
			return dimension is IPltMediaDimension;
		}

		public string Build(IMediaDimension dimension)
		{
			var pltDimension = (IPltMediaDimension)dimension;

			var sizeString = pltDimension.IsCableLabel
				? string.Format(CultureInfo.CurrentUICulture, "{0}x{1}x{2}", pltDimension.MediaWidth / 10f, pltDimension.MediaHeight / 10f, pltDimension.HeightWithLaminate / 10f)
				: string.Format(CultureInfo.CurrentUICulture, "{0}x{1}", pltDimension.MediaWidth / 10f, pltDimension.MediaHeight / 10f);

			// Width 250, height 100 and 3 columns give "25x10 (3)"; one or zero columns add
			// nothing.
			var columnsCountString = pltDimension.ColumnsCount > 1 ? string.Format(" ({0})", pltDimension.ColumnsCount) : string.Empty;

			return sizeString + columnsCountString;
		}
	}
}
