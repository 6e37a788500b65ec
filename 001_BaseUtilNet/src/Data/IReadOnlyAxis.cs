/*
 * Declares a read-only axis with unit, start, end, range, emptiness, a change event and cloning.
 */
using System;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Data
{
	public interface IReadOnlyAxis
	{
		event Action<object> Changed;

		bool IsEmpty { get; }
		UnitType Unit { get; }
		double Start { get; }
		double End { get; }
		double Range { get; }

		IReadOnlyAxis CloneAxis();
	}
}
