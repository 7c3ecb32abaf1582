/*
 * Wraps an optional double top-margin value, makes it available as a nullable decimal too, and
 * compares instances by that value.
 */
using System;

namespace Ralsalor.Core.MarkerComponents
{
    public sealed class TopMargin : IEquatable<TopMargin>
    {
        public TopMargin(double? value)
        {
            DoubleValue = value;
        }

        /// <summary>
        /// Null maps to null. Convert.ToDecimal throws OverflowException for NaN, infinities or
        /// values outside the decimal range.
        /// </summary>
        public decimal? Value => DoubleValue.HasValue ? Convert.ToDecimal(DoubleValue.Value) : (decimal?)null;

        public double? DoubleValue { get; }

        #region Domain logic

        public override bool Equals(object? obj) => obj is TopMargin other && Equals(other);
        public bool Equals(TopMargin? other)
        {
            if (other is null)
                return false;
            // Equal means both values are null or both are equal doubles. A set value against a
            // null value is unequal.
            if (DoubleValue.HasValue || other.DoubleValue.HasValue)
                if (DoubleValue.HasValue && other.DoubleValue.HasValue)
                    return DoubleValue.Equals(other.DoubleValue);
                else
                    return false;
            
            return true;
        }

        /// <summary>
        /// Stays consistent with Equals because equal nullable doubles, two nulls included, yield
        /// the same hash code.
        /// </summary>
        public override int GetHashCode() => DoubleValue.GetHashCode();

        #endregion
    }
}
