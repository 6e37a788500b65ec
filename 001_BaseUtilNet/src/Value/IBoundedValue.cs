/*
 * An observable value with minimum, maximum and resolution, each with its own change event, plus
 * an out-of-bounds test.
 */
using System;

namespace BaseUtil.Net.Value
{
	public interface IBoundedValue<T> : IObservableValue<T> where T : IComparable
	{
		event EventHandler ResolutionChanged;
		event EventHandler MinimumChanged;
		event EventHandler MaximumChanged;

		T Resolution { get; }
		T Minimum { get; }
		T Maximum { get; }

		bool HasValidResolution { get; }

		bool IsValueOutOfBound(T value);
	}
}
