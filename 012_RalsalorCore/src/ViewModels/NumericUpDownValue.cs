/*
 * A mutable holder for a nullable number, passed to and from RibbonNumericUpDownViewModel's
 * conversion delegates.
 */
namespace Ralsalor.Core.ViewModels
{
    public class NumericUpDownValue
    {
        public NumericUpDownValue(double? value)
        {
            Value = value;
        }

        public double? Value { get; set; }
    }
}
