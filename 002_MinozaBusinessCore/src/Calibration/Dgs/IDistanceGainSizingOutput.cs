using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration.Dgs
{
	/// <summary>
	/// Represents the  calculation result of the DGS input.
	/// </summary>
	public interface IDistanceGainSizingOutput
	{
		/// <summary>
		/// Theoretical Distance Gain Sizing Curve.
		/// </summary>
		IReadOnlyList<IReadOnlySizingPoint> Curve { get; }

		/// <summary>Gets the y corrections.</summary>
		IReadOnlyList<float> YCorrection { get; }

		/// <summary>
		/// New gain.
		/// </summary>
		double NewGain { get; }

		/// <summary>gets the CalibrationBlockSensitivityAtNearField in Db at context</summary>
		double CalibrationBlockSensitivityAtNearFieldIndB { get; }

		/// <summary>
		/// EffectiveRegistrationLevel ratio at context
		/// </summary>
		double EffectiveRegistrationLevelRatio { get; }

		/// <summary>
		/// DeltaV in dB at context
		/// </summary>
		double DeltaVIndB { get; }

		/// <summary>gets the SensitivityAtActualDepthOnSpecimen in Db at context</summary>
		double SensitivityAtActualDepthOnSpecimenIndB { get; }

		/// <summary>
		/// Sensitivity in dB at context
		/// </summary>
		double SensitivityIndB { get; }

		/// <summary>gets the SpecimenEffectiveAttenuation in Db/m at context</summary>
		double SpecimenEffectiveAttenuationIndBPerMeter { get; }

		/// <summary>
		/// Specimen near field in meter at context
		/// </summary>
		double SpecimenNearFieldInMeter { get; }

		/// <summary>Gets the SpecimenWedgeEquivalentHalfPath in meter at context</summary>
		double SpecimenWedgeEquivalentHalfPathInMeter { get; }

		/// <summary>
		/// Describes the output status, if the calculation despite having succeeded generated an error.
		/// </summary>
		DistanceGainSizingStatus Status { get; }

		/// <summary>
		/// Gets the context index this sizing input is based on.
		/// </summary>
		uint ContextIndex { get; }

		/// <summary>Returns a value indicating whether the sizing input has an error.</summary>
		/// <returns>A value indicating whether the sizing input has an error.</returns>
		bool HasError();

		/// <summary>
		/// Uses all distance gain sizing curves (including specimen or wedge attenuation) to calculate a new gain, and configure the contexts within the beam set.
		/// </summary>
		void Accept();

		/// <summary>
		/// Resets the Y corrections and the new gain.
		/// </summary>
		void Reset();

		/// <summary>
		/// Uses to build X axis and remove the empty element of the Y axis according to the reflector location.
		/// </summary>
		IEnumerable<IReadOnlySizingPoint> FullPathTimeCurve();
	}
}
