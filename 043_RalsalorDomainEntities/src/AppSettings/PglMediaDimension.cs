/*
 * Sheet grid media dimension with rows, columns, sheet margins and size, a vertical placement
 * flag, and whole-number vertical and horizontal spacers.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PglMediaDimension : MediaDimension, IPglMediaDimension
    {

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

        public int VerticalSpacer { get; set; }

        public int HorizontalSpacer { get; set; }
    }
}
