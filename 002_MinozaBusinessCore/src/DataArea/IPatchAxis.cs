using BaseUtil.Net.Data;

namespace Minoza.BusinessCore.DataArea
{
	/// <summary>
	/// Represents an axis that is either the index or the scan axis of the <code>DataArea.IPatch</code> 
	/// </summary>
	public interface IPatchAxis: IReadOnlyDiscreteAxis, IReadOnlyAxis, IDiscreteToRealConverter
	{
		/// <summary>
		/// If true, the start of the index axis is referenced to zero.
		/// Otherwise the start of the index axis is referenced to the scan encoder.
		/// </summary>
		bool LinearAtZero { get; }

		/// <summary>
		/// If true, the start axis parameter is referenced to ZERO and the following is applied:
		/// 1) If interlacing = 1
		/// 1.1) The DataQuantity is updated to fill the zero value of the axis
		/// 1.2) The ConnectionParameters.MaximumPulseRepetitionFrequency value is adapted.
		/// 2) If interlacing > 1
		/// 2.1) The PulseRepetitionFrequency value is updated to to fill the zero value of the axis
		/// 2.2) The DataQuantity is updated to fill the zero value of the axis
		/// 2.3)  The range is updated to compensate for removed data
		/// </summary>
		bool IsIndexStartReferencedToZero { get; }

		/// <summary>
		/// Gets the distance between two resolution point in meters.
		/// </summary>
		double CellResolution { get; }

		/// <summary>
		/// Gets the axis minimum resolution in meters.
		/// </summary>
		double MinimumResolution { get; }

		/// <summary>
		/// Gets the axis maximum resolution in meters.
		/// </summary>
		double MaximumResolution { get; }

		/// <summary>
		/// Sets the start of the axis.
		/// </summary>
		/// <param name="start">Start position.</param>
		/// <remarks>
		/// <para>The start of the cycle is updated to match the cell center of the position parameter.
		/// If the start is outside the limits, then it is set to either the minimum or maximum boundaries
		/// respectively.</para>
		/// <para>If on the index axis,</para>
		/// <para>- If interlacing => 1, the PulseRepetitionFrequency might also be updated.</para>
		/// <para>- The ConnectionParameters.MinimumRange value might be updated.</para>
		/// <para>- The start position and range value might be updated.</para>
		/// </remarks>
		void SetStart(double start);

		/// <summary>
		/// Sets the end of the axis.
		/// </summary>
		/// <param name="end">End position.</param>
		/// <remarks>
		/// <para>The start of the cycle is updated to match the end value minus the
		/// axis range.</para>
		/// <para>If on the index axis,</para>
		/// <para>- If interlacing => 1, the PulseRepetitionFrequency might also be updated.</para>
		/// <para>- The ConnectionParameters.MinimumRange value might be updated.</para>
		/// <para>- The start position and range value might be updated.</para>
		/// </remarks>
		void SetEnd(double end);

		/// <summary>
		/// Sets the resolution of the axis.
		/// </summary>
		void SetResolution( double resolution );
		
		/// <summary>
		/// Sets LinearAtZero accessor to provide the expected index start position.
		/// </summary>
		/// <remarks>If linear changes from true-&gt;false, the DataQuantity is updated to fill the zero value of
		/// the axis if the groups are empty. If non-zero group are present, the current stream size is adjusted to match the axis and
		///	a user confirmation will be required to confirm any file writing.</remarks>
		void SetIsIndexStartReferencedToZero( bool isIndexStartReferencedToZero );
	}
}
