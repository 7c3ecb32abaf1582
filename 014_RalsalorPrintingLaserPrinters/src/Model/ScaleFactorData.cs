/*
 * Holds a horizontal and a vertical scale factor, set together by the constructor and changeable
 * afterwards.
 */
namespace Ralsalor.Printing.LaserPrinters.Model
{
    public class ScaleFactorData
    {
        public double WidthFactor { get; set; }
        public double HeightFactor { get; set; }

        public ScaleFactorData(double widthFactor, double heightFactor)
        {
            WidthFactor = widthFactor;
            HeightFactor = heightFactor;
        }
    }
}
