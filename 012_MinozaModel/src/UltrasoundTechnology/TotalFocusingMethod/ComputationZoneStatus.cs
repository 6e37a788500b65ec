using BaseUtil.Net.Value.Data;
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
	/// <summary>
	/// Holds the four business values read once at construction. The full type name is needed
	/// because this struct's interface has the same simple name.
	/// </summary>
	internal readonly struct ComputationZoneStatus : IComputationZoneStatus
	{
		/// <summary>
		/// Gets the type of the error.
		/// </summary>
		public ZoneStatusType Type { get; }

		/// <summary>
		/// Gets the error message.
		/// </summary>
		public string ErrorMessage { get; }

		/// <summary>
		/// Gets the minimum value of partial zone.
		/// </summary>
		public NumericValueData<double> PartialZoneMinIndex { get; }

		/// <summary>
		/// Gets the maximum value of partial zone.
		/// </summary>
		public NumericValueData<double> PartialZoneMaxIndex { get; }

		/// <summary>
		/// Creates a new instance of the <see cref="ComputationZoneStatus"/> class.
		/// </summary>
		public ComputationZoneStatus(Minoza.BusinessCore.FullMatrixCapture.IComputationZoneStatus businessStatus)
		{
			Type = businessStatus.Type;
			ErrorMessage = businessStatus.ErrorMessage;

			PartialZoneMinIndex = businessStatus.PartialZoneMinIndex;
			PartialZoneMaxIndex = businessStatus.PartialZoneMaxIndex;
		}
	}
}
