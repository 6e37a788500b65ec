namespace Minoza.BusinessCore.DataArea
{
	/// <summary>
	/// Represent an element capable to modify the size of its current data stream to match the DataArea.
	/// </summary>
	internal interface IDataStreamResizer
	{
		/// <summary>
		/// Determines if the size of the underlying data may change.
		/// </summary>
		bool IsResizable { get; }

		/// <summary>
		/// Tries to modify the data stream size to match the Dataarea size.
		/// </summary>
		void AdjustStreamSizeToDataArea();
	}
}
