namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Describes the vertical and horizontal offsets relatively to the top-left corner of the source rectangle.
    /// </summary>
    public class ItemLocation
    {

        /// <summary>
        /// The argument order is top first, then left, which is the reverse of the usual x, y
        /// order.
        /// </summary>
        public ItemLocation(int itemTopPx, int itemLeftPx)
        {
            ItemTopPx = itemTopPx;
            ItemLeftPx = itemLeftPx;
        }

        public int ItemTopPx { get; }
        public int ItemLeftPx { get; }
    }
}
