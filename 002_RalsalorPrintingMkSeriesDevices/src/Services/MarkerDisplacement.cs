namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Shift of the label origin on the media, in millimetres: horizontal (x) and along the feed
    /// (y).
    /// </summary>
    public class MarkerDisplacement
    {
        public MarkerDisplacement(decimal horizontal, decimal vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public decimal Horizontal { get; }

        public decimal Vertical { get; }
    }
}
