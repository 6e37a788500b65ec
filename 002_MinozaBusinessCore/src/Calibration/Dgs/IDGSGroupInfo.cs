using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;

namespace Minoza.BusinessCore.Calibration.Dgs
{
	/// <summary>
	/// Describes the values used to calculate the 
	/// DGS context sensitivity (in dB), 
	/// knowing the gain and Dvk.
	/// </summary>
	public interface IDGSGroupInfo
	{
		/// <summary>
		/// Reflector type.
		/// </summary>
		DistanceGainSizingReflectorType ReflectorType { get; }

		/// <summary>
		/// Reference reflector diameter in meters at group
		/// </summary>
		double ReflectorDiameter { get; }

		/// <summary>
		/// DeltaVt in us at group
		/// </summary>
		double DeltaVt { get; }

		/// <summary>
		/// Registration level in percent  at group
		/// </summary>
		double RegistrationLevel { get; }
	}
}
