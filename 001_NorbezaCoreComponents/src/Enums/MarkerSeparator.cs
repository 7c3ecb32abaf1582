namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// How adjacent markers are separated.
    /// </summary>
    public enum MarkerSeparator
    {
        None = 0,
        HalfCut = 1,
        Line = 2,
        Dotted = 3
    }
}
