/*
 * Declares plain read and write access to a single T value.
 */
namespace BaseUtil.Net.Value
{
	public interface IValueAccessor<T>
	{
		T Value { get; set; }
	}
}
