using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class MarkerLayoutSizeService : IMarkerLayoutSizeService
    {
        /// <summary>
        /// Any orientation other than Horizontal swaps media width and height. For example, 100x30
        /// media gives a width of 30 in landscape.
        /// </summary>
        public int GetWidth(IMediaDimension dimension, MarkerOrientation orientation)
        {
            if (orientation != MarkerOrientation.Horizontal)
            {
                return dimension.MediaHeight;
            }

            return dimension.MediaWidth;
        }

        public int GetHeight(IMediaDimension dimension, MarkerOrientation orientation)
        {
            if (orientation != MarkerOrientation.Horizontal)
            {
                return dimension.MediaWidth;
            }

            return dimension.MediaHeight;
        }
    }
}
