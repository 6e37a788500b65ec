/*
 * A read-only presenter value chosen from an observable list, with its unit and with empty and
 * null flags.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Presentation
{
	public interface IReadOnlyChoiceProperty<out T> : IReadOnlyValueProperty<T>
	{
		IObservableReadOnlyList<T> AvailableValues { get; }
		UnitType Unit { get; }
		bool IsEmpty { get; }
		bool IsNull { get; }
	}
}
