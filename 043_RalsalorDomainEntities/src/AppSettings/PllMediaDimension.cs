/*
 * Sheet grid media dimension that adds a self-laminating flag, a detailed width and height, a
 * detailed height with laminate, and horizontal and vertical spacers to the rows, columns and
 * sheet fields.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PllMediaDimension : MediaDimension, IPllMediaDimension
    {
        public bool IsSelfLaminating { get; set; }

        public double DetailedHeightWithLaminate { get; set; }

        public double DetailedWidth { get; set; }

        public double DetailedHeight { get; set; }

        public double HorizontalSpacer { get; set; }

        public double VerticalSpacer { get; set; }

        public int Rows { get; set; }

        public int Columns { get; set; }

        public int SheetTopMargin { get; set; }

        public int SheetLeftMargin { get; set; }

        public int SheetWidth { get; set; }

        public int SheetHeight { get; set; }

        /// <summary>
        /// Fixed to false and has no setter.
        /// </summary>
        public bool IsFitNeeded => false;

        public bool IsVerticalPlacement { get; set; }
    }
}
