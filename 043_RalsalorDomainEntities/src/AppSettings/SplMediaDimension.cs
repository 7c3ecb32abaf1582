/*
 * Segmented media dimension that also carries sheet grid fields: rows, columns, sheet margins and
 * size, and a vertical placement flag.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class SplMediaDimension : ComplexMediaDimension, ISplMediaDimension
    {
        public int Rows { get; set; }

        public int Columns { get; set; }

        /// <example>
        ///     <code>TopMargin for various media => PP/PPQ (0), PPT (15px), UHF (12px)</code>
        /// </example>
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
