namespace Ralsalor.Core.Views
{
    /// <summary>
    /// Ruler above the navigator; it is laid out for the widest marker.
    /// </summary>
    public interface IRulerViewModel
    {
        double LongestMarkerWidth { get; set; }
    }
}
