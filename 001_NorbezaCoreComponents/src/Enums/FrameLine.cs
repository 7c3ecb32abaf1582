namespace Norbeza.Core.Components.Enums
{
    /// <summary>
    /// Line style, where -1 marks a style that is not set.
    /// </summary>
    public enum FrameLine
    {
        None = 0,
        Solid = 1,
        Dotted = 2,
        Undefined = -1
    }
}
