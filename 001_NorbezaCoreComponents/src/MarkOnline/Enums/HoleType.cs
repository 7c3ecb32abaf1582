namespace MarkOnline.Core.Enums
{
    /// <summary>
    /// Kind of mounting hole of a media or plate. No member is named in code; the values come
    /// stored with the media (plate media dimensions, cloud media settings).
    /// </summary>
    public enum HoleType
    {
    }
}
