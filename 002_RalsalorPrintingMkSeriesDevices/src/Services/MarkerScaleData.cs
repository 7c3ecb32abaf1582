namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Scale of the content image in percent, along the marker (length) and across it (height).
    /// </summary>
    public class MarkerScaleData
    {
        public MarkerScaleData(decimal length, decimal height)
        {
            Length = length;
            Height = height;
        }

        public decimal Length { get; }

        public decimal Height { get; }
    }
}
