namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Horizontal placement of content within its area.
    /// </summary>
    public enum Alignment
    {
        Left = 0,
        Center = 1,
        CenterAll = 2,
        Right = 3
    }
}
