namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Sheet grid whose labels are sized by their detailed width and height.
    /// </summary>
    public interface IPfMediaDimension : IPaperSheetMediaDimension, IMediaDimension, IDetailedSizeMediaDimension
    {
    }
}
