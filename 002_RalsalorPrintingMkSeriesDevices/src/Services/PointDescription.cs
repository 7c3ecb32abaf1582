namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Where a marker's content starts, in millimetres: the frame margins (less the padding of the
    /// first cell) and the calibration offsets the user set in the print dialog.
    /// </summary>
    public class PointDescription
    {
        public PointDescription(decimal top, decimal topOffset, decimal left, decimal leftOffset)
        {
            Top = top;
            TopOffset = topOffset;
            Left = left;
            LeftOffset = leftOffset;
        }

        public decimal Top { get; }

        public decimal TopOffset { get; }

        public decimal Left { get; }

        public decimal LeftOffset { get; }
    }
}
