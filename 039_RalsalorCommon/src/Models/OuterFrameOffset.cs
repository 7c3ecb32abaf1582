namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Describes how far the internal structure of component is offset to the outside frame.
    /// </summary>
    public class OuterFrameOffset : IOuterFrameOffset
    {
        /// <summary>
        /// All four sides are independent and no range is enforced.
        /// </summary>
        public decimal Left { get; set; }
        public decimal Top { get; set; }
        public decimal Right { get; set; }
        public decimal Bottom { get; set; }
    }
}
