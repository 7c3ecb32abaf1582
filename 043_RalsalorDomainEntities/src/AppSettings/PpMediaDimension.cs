/*
 * Adds a width held as a double, separate from the base class's whole-number MediaWidth.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PpMediaDimension : MediaDimension, IPpMediaDimension
    {
        public PpMediaDimension()
        {
        }

        /// <summary>
        /// Passes type, height and code to the base constructor and sets Width.
        /// </summary>
        public PpMediaDimension(string code, int mediaHeight, double width,
            IMediaType mediaType) : base(mediaType, mediaHeight, code)
        {
            Width = width;
        }

        public double Width { get; set; }
    }
}
