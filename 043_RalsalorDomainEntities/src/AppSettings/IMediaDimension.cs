/*
 * Base contract the other dimension interfaces extend: a code, integer height, width and corner
 * radius, minimal and default margins in both directions, shape text, a category, and links to a
 * media type and a sensor.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaDimension
    {
        int Id { get; set; }
        string Code { get; set; }
        int MediaHeight { get; set; }
        int MediaWidth { get; set; }
        int CornerRadius { get; set; }
        decimal MinimalMargin { get; set; }
        decimal DefaultMargin { get; set; }
        decimal MinimalVerticalMargin { get; set; }
        decimal DefaultVerticalMargin { get; set; }
        string ShapeDescription { get; set; }
        string CategoryId { get; set; }

        IMediaType MediaType { get; set; }
        ISensor Sensor { get; set; }
    }
}
