/*
 * Immutable optional length that compares by its double value, with two empty lengths counting as
 * equal.
 */
namespace Ralsalor.Business.MarkerComponents
{
    using System;

    public sealed class MarkerLength : IEquatable<MarkerLength>
    {
        public MarkerLength(double? value)
        {
            DoubleValue = value;
        }

        /// <summary>
        /// The double-to-decimal cast throws OverflowException for NaN, infinity or magnitudes
        /// beyond the decimal range; a null DoubleValue gives null.
        /// </summary>
        public decimal? Value => DoubleValue.HasValue ? (decimal)DoubleValue.Value : null;

        public double? DoubleValue { get; }

        public override bool Equals(object obj)
        {
            var other = obj as MarkerLength;

            return other != null && this.Equals(other);
        }

        public bool Equals(MarkerLength other)
        {
            if (other == null)
            {
                return false;
            }

            // With only one side null, Nullable.Equals returns false, for example null against
            // 2.5.
            if (DoubleValue.HasValue || other.DoubleValue.HasValue)
            {
                return DoubleValue.Equals(other.DoubleValue);
            }

            return true;
        }

        public override int GetHashCode()
        {
            return DoubleValue.GetHashCode();
        }
    }
}
