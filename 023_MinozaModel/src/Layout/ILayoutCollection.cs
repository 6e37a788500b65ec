namespace Minoza.Model.Layout
{
	/// <summary>
	/// Interface specifying a layout collection.
	/// </summary>
	public interface ILayoutCollection
	{
		/// <summary>
		/// Selector.
		/// </summary>
		ILayoutSelector Selector { get; }
	}
}
