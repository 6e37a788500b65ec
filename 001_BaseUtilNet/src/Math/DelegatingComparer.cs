/*
 * Builds an IComparer<T> from two caller-supplied predicates, one for equality and one for
 * less-than, plus a flag that flips the order of unequal values.
 */
using System;

namespace BaseUtil.Net.Math
{
	public class DelegatingComparer<T> : System.Collections.Generic.IComparer<T>
		where T : System.IComparable
	{
		private Func<T, T, bool> _xIsEqualToYFunc;
		private Func<T, T, bool> _xIsLessThanYFunc;
		private bool _reverseXLessThanY;

		public DelegatingComparer(Func<T, T, bool> xIsEqualToYFunc, Func<T, T, bool> xIsLessThanYFunc, bool reverseXIsLessThanY = false)
		{
			ValidateConstrutorArguments(xIsEqualToYFunc, xIsLessThanYFunc);

			_xIsEqualToYFunc = xIsEqualToYFunc;
			_xIsLessThanYFunc = xIsLessThanYFunc;
			_reverseXLessThanY = reverseXIsLessThanY;
		}

		public int Compare(T x, T y)
		{
			// Equality is tested first, so the flag never changes a 0 result. For ascending ints,
			// Compare(2, 5) gives true XOR false, which returns -1; with the flag set it gives
			// true XOR true, which returns 1.
			if (_xIsEqualToYFunc(x, y))
				return 0;
			else if (_xIsLessThanYFunc(x, y) ^ _reverseXLessThanY)
				return -1;
			else
				return 1;
		}

		private void ValidateConstrutorArguments(Func<T, T, bool> xIsEqualToYFunc, Func<T, T, bool> xIsLessThanYFunc)
		{
			if (xIsEqualToYFunc == null)
				throw new ArgumentNullException("xIsEqualToYFunc");
			if (xIsLessThanYFunc == null)
				throw new ArgumentNullException("xIsLessThanYFunc");
		}
	}
}
