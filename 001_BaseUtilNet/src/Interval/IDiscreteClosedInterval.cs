/*
 * Adds an element count and a step to the closed interval contract.
 */
using System;
using BaseUtil.Net.Value;

namespace BaseUtil.Net.Interval
{
	public interface IDiscreteClosedInterval<T> : IClosedInterval<T> where T : IComparable
	{
		IBoundedValue<int> Count { get; }
		IObservableValue<T> Step { get; }
	}
}
