/*
 * Segmented media dimension adding horizontal and vertical displacement as whole numbers.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PptMediaDimension : ComplexMediaDimension, IPptMediaDimension
    {
        public int HorizontalDisplacement { get; set; }

        public int VerticalDisplacement { get; set; }
    }
}
