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
		/// All values share one hash, because values that Equals calls equal must hash alike
		/// and tolerance equality allows no finer hash that keeps this.
		/// </summary>
		public int GetHashCode(double obj)
		{
			return 0;
		}
		
	}
}
