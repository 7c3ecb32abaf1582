/*
 * Sheet grid media dimension with rows, columns, sheet margins and size, a vertical placement
 * flag, and a detailed width and height held as doubles.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PfMediaDimension : MediaDimension, IPfMediaDimension
    {
        public int Rows { get; set; }

        public int Columns { get; set; }

        public int SheetTopMargin { get; set; }

        public int SheetLeftMargin { get; set; }

        public int SheetWidth { get; set; }

        public int SheetHeight { get; set; }

        /// <summary>
        /// Fixed to true, unlike the Acm, Pgl, Plh, Pll and Spl dimensions, which return false.
        /// </summary>
        public bool IsFitNeeded => true;

        public bool IsVerticalPlacement { get; set; }

        public double DetailedWidth { get; set; }

        public double DetailedHeight { get; set; }
    }
}
