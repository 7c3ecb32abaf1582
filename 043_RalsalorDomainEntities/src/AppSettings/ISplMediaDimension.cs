namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Sheet grid of segmented overlay labels.
    /// </summary>
    public interface ISplMediaDimension : IComplexMediaDimension, IPaperSheetMediaDimension, IMediaDimension
    {
    }
}
