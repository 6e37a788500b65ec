namespace Minoza.BusinessCore.Calibration.Dgs
{
	/// <summary>
	/// Describe the different possibilities when calculating the distance gain sizing input.
	/// </summary>
	public enum DistanceGainSizingStatus
	{
		/// <summary>
		/// The distance gain sizing input calculation succeeded.
		/// </summary>
		Succeeded,

		/// <summary>
		/// The distance gain sizing self-calculated gain is too high.
		/// </summary>
		GainMaximumExceeded,

		/// <summary>
		/// The distance gain sizing input calculation failed.
		/// </summary>
		Failed
	}
}
