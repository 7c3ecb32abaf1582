/*
 * Sheet grid media dimension with rows, columns, sheet margins and size, and a vertical placement
 * flag.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PlhMediaDimension : MediaDimension, IPlhMediaDimension
    {
        public int Rows { get; set; }

        public int Columns { get; set; }

        public int SheetTopMargin { get; set; }

        public int SheetLeftMargin { get; set; }

        public int SheetWidth { get; set; }

        public int SheetHeight { get; set; }

        /// <summary>
        /// Fixed to false; it cannot be set.
        /// </summary>
        public bool IsFitNeeded => false;

        public bool IsVerticalPlacement { get; set; }
    }
}
