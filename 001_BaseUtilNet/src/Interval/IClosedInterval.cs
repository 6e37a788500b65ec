/*
 * Declares an interval of comparable T whose bounds are bounded values.
 */
using System;
using BaseUtil.Net.Value;

namespace BaseUtil.Net.Interval
{
	public interface IClosedInterval<T> where T : IComparable
	{
		IBoundedValue<T> Minimum { get; }
		IBoundedValue<T> Maximum { get; }
	}
}
