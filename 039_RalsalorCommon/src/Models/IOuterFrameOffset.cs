namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Outout frame offset model.
    /// </summary>
    public interface IOuterFrameOffset
    {
        /// <summary>
        /// Offset left
        /// </summary>
        decimal Left { get; set; }

        /// <summary>
        /// Offset top
        /// </summary>
        decimal Top { get; set; }

        /// <summary>
        /// Offset right
        /// </summary>
        decimal Right { get; set; }

        /// <summary>
        /// Offset bottom
        /// </summary>
        decimal Bottom { get; set; }
    }
}
