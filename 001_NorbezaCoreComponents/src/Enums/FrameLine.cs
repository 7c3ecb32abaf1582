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
        Undefined = -1,
        /// <summary>
        /// A grid boundary claimed by a cell side that has no line.
        /// </summary>
        Gap = 3,
        /// <summary>
        /// A grid boundary inside a cell that spans it.
        /// </summary>
        Unreachable = 4
    }
}
