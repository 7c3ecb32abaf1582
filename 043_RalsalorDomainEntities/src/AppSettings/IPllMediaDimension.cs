/*
 * Extends the paper-sheet and detailed-size contracts with a self-laminating flag, a height with
 * laminate, and horizontal and vertical spacers.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPllMediaDimension : IPaperSheetMediaDimension, IMediaDimension, IDetailedSizeMediaDimension
    {
        bool IsSelfLaminating { get; set; }
        double DetailedHeightWithLaminate { get; set; }
        double HorizontalSpacer { get; set; }
        double VerticalSpacer { get; set; }
    }
}
