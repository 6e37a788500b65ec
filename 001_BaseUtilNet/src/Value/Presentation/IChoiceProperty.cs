/*
 * A settable choice property with first, last, next and previous selection and attached debug
 * information.
 */
namespace BaseUtil.Net.Value.Presentation
{
	public interface IChoiceProperty<T> : IReadOnlyChoiceProperty<T>, IValueProperty<T>
	{
		void SelectNext();
		void SelectPrevious();
		void SelectFirst();
		void SelectLast();

		DebugInformation DebugInformation { get; set; }
	}
}
