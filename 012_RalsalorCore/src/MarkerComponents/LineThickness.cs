/*
 * Wraps an optional double line-thickness value, offers it also as a nullable decimal, and defines
 * equality by that value.
 */
using System;

namespace Ralsalor.Core.MarkerComponents
{
    public sealed class LineThickness : IEquatable<LineThickness>
    {
        public LineThickness(double? value)
        {
            DoubleValue = value;
        }

        /// <summary>
        /// A null value stays null. NaN, infinities and values beyond the decimal range make
        /// Convert.ToDecimal throw OverflowException.
        /// </summary>
        public decimal? Value => DoubleValue.HasValue ? Convert.ToDecimal(DoubleValue.Value) : (decimal?)null;

        public double? DoubleValue { get; }

        #region Domain logic

        public override bool Equals(object? obj) => obj is LineThickness other && Equals(other);
        public bool Equals(LineThickness? other)
        {
            if (other is null)
                return false;
            // Both values null counts as equal, as do two equal doubles. If exactly one side has a
            // value, the instances are unequal.
            if (DoubleValue.HasValue || other.DoubleValue.HasValue)
                if (DoubleValue.HasValue && other.DoubleValue.HasValue)
                    return DoubleValue.Equals(other.DoubleValue);
                else
                    return false;
            
            return true;
        }
        /// <summary>
        /// This stays consistent with Equals, since equal nullable doubles, including two nulls,
        /// produce the same hash.
        /// </summary>
        public override int GetHashCode() => DoubleValue.GetHashCode();

        #endregion
    }
}
