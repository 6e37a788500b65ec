/*
 * Clamps a double, float or int to the range from minimum to maximum, using Comparison's ordering
 * tests; only the double overload is an extension method. An inverted range throws
 * ArgumentException.
 */
using System;

namespace BaseUtil.Net.Math
{
	public static class Clipping
	{
		public static double Clip(this double value, double minimum, double maximum)
		{
			// The range is checked before the value, so an inverted range throws even when value
			// would otherwise be returned.
			if (Comparison.IsGreaterThan(minimum, maximum))
				throw new ArgumentException("Minimum must be lower or equal to maximum");

			// Example: Clip(5, 0, 3) returns 3 and Clip(-1, 0, 3) returns 0.
			if (Comparison.IsSmallerThan(value, minimum))
				return minimum;
			else if (Comparison.IsGreaterThan(value, maximum))
				return maximum;
			return value;
		}

		public static float Clip(float value, float minimum, float maximum)
		{
			if (Comparison.IsGreaterThan(minimum, maximum))
				throw new ArgumentException("Minimum must be lower or equal to maximum");

			if (Comparison.IsSmallerThan(value, minimum))
				return minimum;
			else if (Comparison.IsGreaterThan(value, maximum))
				return maximum;
			return value;
		}

		public static int Clip(int value, int minimum, int maximum)
		{
			if (Comparison.IsGreaterThan(minimum, maximum))
				throw new ArgumentException("Minimum must be lower or equal to maximum");

			if (Comparison.IsSmallerThan(value, minimum))
				return minimum;
			else if (Comparison.IsGreaterThan(value, maximum))
				return maximum;
			return value;
		}
		
	}
}
