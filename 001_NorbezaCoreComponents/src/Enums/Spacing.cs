namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Character spacing for text.
    /// </summary>
    public enum Spacing
    {
        Standard = 0,
        Narrow = 1,
        Wide = 2
    }
}
