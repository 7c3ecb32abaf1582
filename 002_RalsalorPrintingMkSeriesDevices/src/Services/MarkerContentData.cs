namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Where the content image is placed on the label (millimetres) and its rotation in degrees.
    /// </summary>
    public class MarkerContentData
    {
        public MarkerContentData(decimal coordinateX, decimal coordinateY, int rotation)
        {
            CoordinateX = coordinateX;
            CoordinateY = coordinateY;
            Rotation = rotation;
        }

        public decimal CoordinateX { get; }

        public decimal CoordinateY { get; }

        public int Rotation { get; }
    }
}
