/*
 * Clamp extensions for int and decimal that apply Max with minimum first and then Min with
 * maximum.
 */
using System;

namespace Ralsalor.Common.Extensions
{
    public static class MathExtension
    {
        /// <summary>
        /// If minimum is greater than maximum, maximum wins: 5.Clamp(10, 3) gives Min(3, Max(10,
        /// 5)) = 3.
        /// </summary>
        public static int Clamp(this int value, int minimum, int maximum)
        {
            return Math.Min(maximum, Math.Max(minimum, value));
        }

        public static decimal Clamp(this decimal value, decimal minimum, decimal maximum)
        {
            return Math.Min(maximum, Math.Max(minimum, value));
        }
    }
}
