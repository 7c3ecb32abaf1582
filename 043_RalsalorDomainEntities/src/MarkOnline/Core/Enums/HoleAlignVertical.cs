namespace MarkOnline.Core.Enums
{
    /// <summary>
    /// Vertical alignment of a hole on a plate (HoleDefinition).
    /// Stored by number in the settings database; the code names no single value.
    /// </summary>
    public enum HoleAlignVertical
    {
    }
}
