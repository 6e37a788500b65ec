/*
 * Signature for value-adjusted notifications, carrying the observable value and the adjustment
 * arguments.
 */
namespace BaseUtil.Net.Value
{
	public delegate void ValueAdjustedEventHandler<T>(IObservableValue<T> sender, ValueAdjustedEventArgs<T> e);
}
