namespace Minoza.BusinessCore.Calibration.Dgs
{
	/// <summary>
	/// Describes the values used to calculate the 
	/// DGS context sensitivity (in dB), 
	/// knowing the gain and Dvk.
	/// </summary>
	public interface IDGSContextInfo
	{
		/// <summary>
		/// Calibration block attenuation in dB/M at context
		/// </summary>
		double CalibrationBlockAttenuation { get; }
		/// <summary>
		/// Specimen attenuation in dB/M at context
		/// </summary>
		double SpecimenAttenuation { get; }
		/// <summary>
		/// DeltaVk in dB at context
		/// </summary>
		double DeltaVk { get; }
		/// <summary>
		/// Echo Amplitude in the range [0.0; 1.0] at context
		/// </summary>
		double EchoAmplitude { get; }
		/// <summary>
		/// Echo position in meters
		/// </summary>
		double EchoPosition { get; }
		/// <summary>
		/// Calibration gain in dB (registered gain)
		/// </summary>
		double GainUsedForCalibration { get; }
		/// <summary>
		/// Calibration block sensitivity at near field in dB at context
		/// </summary>
		double CalibrationBlockSensitivityAtNearFieldIndB { get; }
		/// <summary>
		/// EffectiveRegistrationLevel ratio at context
		/// </summary>
		double EffectiveRegistrationLevelRatio { get; }
		/// <summary>
		/// DeltaV in dB at context
		/// </summary>
		double DeltaVIndB { get; }
		/// <summary>
		/// Sensitivity at actual depth on specimen in Db at context
		/// </summary>
		double SensitivityAtActualDepthOnSpecimenIndB { get; }
		/// <summary>
		/// Sensitivity in dB at context
		/// </summary>
		double SensitivityIndB { get; }
		/// <summary>
		/// Specimen effective attenuation in dB/M at context
		/// </summary>
		double SpecimenEffectiveAttenuationIndBPerMeter { get; }
		/// <summary>
		/// Specimen near field in meter at context
		/// </summary>
		double SpecimenNearFieldInMeter { get; }

		/// <summary>
		/// Specimen wedge equivalent half path in meter at context
		/// </summary>
		double SpecimenWedgeEquivalentHalfPathInMeter { get; }

		/// <summary>
		/// Gets the amplification factors at context
		/// </summary>
		float[] AmplificationFactors { get; }
	}
}
