/*
 * An observable value chosen from an observable list of available values, with first, last, next
 * and previous selection.
 */
using System.ComponentModel;
using BaseUtil.Net.Collections;

namespace BaseUtil.Net.Value
{
	public interface IChoiceValue<T> : IObservableValue<T>, INotifyPropertyChanged
	{
		IObservableReadOnlyList<T> AvailableValues { get; }
		bool IsEmpty { get; }

		void SelectNext();
		void SelectPrevious();

		void SelectFirst();
		void SelectLast();
	}
}
