namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Cell´s dimension model.
    /// </summary>
    public interface ICellDimension
    {
        /// <summary>
        /// Width of the cell in dots.
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Height of the cell in dots.
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Position top of cell in dots.
        /// </summary>
        int Top { get; }

        /// <summary>
        /// Position left of cell in dots.
        /// </summary>
        int Left { get; }
    }
}
