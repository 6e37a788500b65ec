namespace Minoza.BusinessCore.Data
{
	/// <summary>
	/// Represents an element capable to clear the current applied data.
	/// </summary>
	public interface IDataClearable
	{
		/// <summary>
		/// Discards the data currently applied by the implementer.
		/// </summary>
		void ClearData();
	}
}
