namespace Ralsalor.Core.ViewModels
{
    /// <summary>
    /// Start value, limits and rounding step of a ribbon numeric up-down.
    /// </summary>
    public class NumericUpDownParameters
    {
        public NumericUpDownParameters(double value, double minimum, double maximum, double precision)
        {
            Value = value;
            Minimum = minimum;
            Maximum = maximum;
            Precision = precision;
        }

        public double Value { get; }

        public double Minimum { get; }

        public double Maximum { get; }

        public double Precision { get; }
    }
}
