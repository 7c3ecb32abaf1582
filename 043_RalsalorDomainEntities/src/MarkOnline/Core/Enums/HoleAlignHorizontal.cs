namespace MarkOnline.Core.Enums
{
    /// <summary>
    /// Horizontal alignment of a hole on a plate (HoleDefinition).
    /// Stored by number in the settings database; the code names no single value.
    /// </summary>
    public enum HoleAlignHorizontal
    {
    }
}
