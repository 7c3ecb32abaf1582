namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Media made of an overlay and ordered segments; the base of the Pfl, Plt, Ppq, Ppt, Spd, Spl
    /// and ladder dimensions.
    /// </summary>
    public interface IComplexMediaDimension : IOverlayMediaDimension, ISegmentedMediaDimension
    {
    }
}
