/*
 * Formats the size of ITG media as "height x width" text, dividing each stored value by 10 and
 * adding the header height to the width before dividing.
 */
using System.Globalization;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Business.Service.MediaDimensionDescription
{
    public class ItgMediaDimensionDescriptionBuilder : IMediaDimensionDescriptionBuilder
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IItgMediaDimension;
        }

        /// <summary>
        /// Callers must check IsSupported first, or the cast throws. For example, height 500, width
        /// 300 and header 20 give "50 x 32" in the current UI culture's number format.
        /// </summary>
        public string Build(IMediaDimension dimension)
        {
            var itgDimension = (IItgMediaDimension) dimension;
            
            return string.Format(
                CultureInfo.CurrentUICulture,
                "{0} x {1}",
                dimension.MediaHeight / 10.0f,
                (dimension.MediaWidth + itgDimension.HeaderHeight) / 10.0f
            );
        }
    }
}
