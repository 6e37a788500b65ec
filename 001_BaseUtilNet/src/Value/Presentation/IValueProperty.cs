/*
 * Makes the presenter value writable by hiding the read-only Value with a settable one.
 */
namespace BaseUtil.Net.Value.Presentation
{
	public interface IValueProperty<T>: IReadOnlyValueProperty<T>, IPresenterProperty
	{
		new T Value { get; set; }
	}
}
