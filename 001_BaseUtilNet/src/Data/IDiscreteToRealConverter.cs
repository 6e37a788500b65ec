namespace BaseUtil.Net.Data
{
	/// <summary>
	/// Interface to implement to manage conversion between index (Int) and real value (Double).
	/// </summary>
	public interface IDiscreteToRealConverter
	{
		/// <summary>
		/// Converts possibly discrete value to the corresponding index (Int).
		/// <seealso cref="ToDouble"/>
		/// </summary>
		/// <param name="value"> Possibly discrete value to be converted.</param>
		/// <returns>Index corresponding to the value. </returns>
		int ToInt(double value);

		/// <summary>
		/// Converts index (Int) to the corresponding value.
		/// <seealso cref="ToInt"/>
		/// </summary>
		/// <param name="value"> Index corresponding to the value. </param>
		/// <returns>Real value corresponding to the index. </returns>
		double ToDouble(int value);
	}
}
