/*
 * A presenter property exposing a read-only T value, covariant in T.
 */
namespace BaseUtil.Net.Value.Presentation
{
	public interface IReadOnlyValueProperty<out T>: IReadOnlyPresenterProperty
	{
		T Value { get; }
	}
}
