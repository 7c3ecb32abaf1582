namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Marks media whose layout is fixed by the media itself (ladders, Pct, Pfl); the media change
    /// and template services leave such media out.
    /// </summary>
    public interface IForcedLayoutMediaDimension : IMediaDimension
    {
    }
}
