namespace MarkOnline.Core.Enums
{
    /// <summary>
    /// Outline of a punched hole.
    /// </summary>
    public enum HoleShape
    {
        Round,
        Square
    }
}
