/*
 * Base class for the media dimension types, holding id, code, media type, sensor, height, width,
 * corner radius, horizontal and vertical margins, a shape description and a category id.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaDimension : IMediaDimension
    {
        public MediaDimension()
        {
        }

        /// <summary>
        /// Sets only type, height and code; width, margins, sensor and the rest stay at their
        /// defaults.
        /// </summary>
        public MediaDimension(IMediaType mediaType, int mediaHeight, string code)
        {
            MediaType = mediaType;
            MediaHeight = mediaHeight;
            Code = code;
        }

        public int Id { get; set; }

        public string Code { get; set; }

        public IMediaType MediaType { get; set; }

        public ISensor Sensor { get; set; }

        public int MediaHeight { get; set; }

        public int MediaWidth { get; set; }

        public int CornerRadius { get; set; }

        /// <summary>
        /// Margins are decimals, while height, width and corner radius are whole numbers.
        /// </summary>
        public decimal MinimalMargin { get; set; }

        public decimal DefaultMargin { get; set; }

        public decimal MinimalVerticalMargin { get; set; }

        public decimal DefaultVerticalMargin { get; set; }

        public string ShapeDescription { get; set; }

        /// <summary>
        ///     Used for html menu of multiple matrix/strip/pipe labels
        /// </summary>
        public string CategoryId { get; set; }
    }
}
