/*
 * Clamps a float into [minimum, maximum]: 5 with bounds 0 and 3 yields 3.
 */
using System;

namespace Ralsalor.Printing.EngravingDevices.Extensions
{
	public static class MathExtensions
	{
		public static float Clamp(this float value, float minimum, float maximum) => Math.Min(maximum, Math.Max(minimum, value));
	}
}
