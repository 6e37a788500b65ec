using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Math
{
	/// <summary>
	/// Two values count as equal when they differ by at most epsilon.
	/// </summary>
	public class DoubleValueComparer : IEqualityComparer<double>
	{
		private double _epsilon;

		public DoubleValueComparer(double epsilon)
		{
			_epsilon = epsilon;
		}

		public bool Equals(double first, double second)
		{
			return System.Math.Abs(first - second) <= _epsilon;
		}

		/// <summary>
		/// The hash is taken from the exact value, so values that Equals calls equal can hash
		/// differently, which breaks hash-based lookups.
		/// </summary>
		public int GetHashCode(double obj)
		{
			return obj.GetHashCode();
		}
		
	}
}
