/*
 * Extends the base media dimension with horizontal and vertical displacement and a count of
 * markers per row.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class CmMediaDimension : MediaDimension, ICmMediaDimension
    {
        public int HorizontalDisplacement { get; set; }

        public int VerticalDisplacement { get; set; }

        public int MarkersPerRow { get; set; }
    }
}
