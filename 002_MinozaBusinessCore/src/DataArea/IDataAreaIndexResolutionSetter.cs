using Minoza.BusinessCore.FocalLaws;

namespace Minoza.BusinessCore.DataArea
{
	/// <summary>
	/// Write access to modify the DataArea index resolution.
	/// </summary>
	public interface IDataAreaIndexResolutionSetter: IDataAreaWithPlayback, IDataArea
	{
		/// <summary>
		/// Sets the current linear at zero mode indicating the <see cref="IContextGroup.Size">IContextGroup.Size</see> is the context quantity.
		/// </summary>
		void SetLinearAtZeroMode();

		/// <summary>
		/// Sets the current non linear at zero mode indicating to use the provided context quantity to generate the index axis.
		/// </summary>
		/// <param name="contextQuantity">Total number of contexts.</param>
		void SetNonLinearAtZeroMode( int contextQuantity );

		/// <summary>
		/// Sets the current DataArea axis parameters from a context group setup.
		/// </summary>
		/// <param name="resolutionInMillimeter">Resolution in millimeters of the encoder itself .</param>
		/// <param name="contextsPerCycle">Number of contexts sub-divided within a cycle.</param>
		void SetIndexResolutionParameters(double resolutionInMillimeter,int contextsPerCycle);

		/// <summary>
		/// Sets the current contexts per cycle value
		/// </summary>
		/// <param name="contextsPerCycle">Number of contexts sub-divided within a cycle.</param>
		void SetContextsPerCycle(int contextsPerCycle);

		/// <summary>
		/// Sets the DataArea axis parameters using the DataArea intrinsic interlacing and encoder resolution settings and setting the contexts per cycle value to one.
		/// </summary>
		void SetDefaultIndexResolutionParameters();
	}
}
