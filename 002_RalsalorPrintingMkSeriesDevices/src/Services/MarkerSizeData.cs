namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// The values of the label size command ("S sensor; x offset, y offset, length, length + gap,
    /// width, width + column gap, columns"), in millimetres.
    /// </summary>
    public class MarkerSizeData
    {
        /// <summary>
        /// A plain offset moves the label along the feed only.
        /// </summary>
        public MarkerSizeData(decimal length, decimal profileWidth, string sensor, decimal offset, decimal gapX, int columnsNumber, decimal gapY)
            : this(length, profileWidth, sensor, new MarkerDisplacement(decimal.Zero, offset), gapX, columnsNumber, gapY)
        {
        }

        public MarkerSizeData(decimal length, decimal profileWidth, string sensor, MarkerDisplacement displacement, decimal gapX, int columnsNumber, decimal gapY)
        {
            Length = length;
            ProfileWidth = profileWidth;
            Sensor = sensor;
            OffsetX = displacement.Horizontal;
            OffsetY = displacement.Vertical;
            GapX = gapX;
            ColumnsNumber = columnsNumber;
            GapY = gapY;
        }

        public decimal Length { get; private set; }

        public decimal ProfileWidth { get; }

        public string Sensor { get; }

        public decimal OffsetX { get; }

        public decimal OffsetY { get; }

        /// <summary>
        /// Space between two labels along the feed.
        /// </summary>
        public decimal GapX { get; }

        public int ColumnsNumber { get; }

        /// <summary>
        /// Space between two columns of labels.
        /// </summary>
        public decimal GapY { get; }

        /// <summary>
        /// Stretches the length by the given percent (the print dialog's length adjustment): 40 mm
        /// at 2 gives 40.8 mm.
        /// </summary>
        public void AdjustMarkerLength(decimal markerLengthAdjustment)
        {
            Length += Length * markerLengthAdjustment / 100;
        }
    }
}
