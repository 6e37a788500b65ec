/*
 * Declares a value with change notifications for its value, read-only state and unit, plus an
 * adjustment event and a subscriber check.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value
{
	public interface IObservableValue<T>: INotifyPropertyChanged
	{
		event EventHandler ValueChanged;
		event EventHandler ReadOnlyChanged;
		event EventHandler UnitChanged;
		event ValueAdjustedEventHandler<T> ValueAdjusted;


		bool IsReadOnly { get; }
		T Value { get; set; }

		UnitType Unit { get; }

		bool HasSubscribers();
	}
}
