/*
 * Read-only view of one context's distance-gain sizing data: block and specimen attenuation,
 * DeltaVk, echo amplitude and position, and the gain used during calibration, plus the derived dB
 * sensitivities, effective attenuation, near field and wedge half path.
 */
namespace Minoza.BusinessCore.Calibration.Dgs
{
    public interface IDGSContextInfo
    {
        double CalibrationBlockAttenuation { get; }
        double SpecimenAttenuation { get; }
        double DeltaVk { get; }
        double EchoAmplitude { get; }
        double EchoPosition { get; }
        double GainUsedForCalibration { get; }
        double CalibrationBlockSensitivityAtNearFieldIndB { get; }
        double EffectiveRegistrationLevelRatio { get; }
        double DeltaVIndB { get; }
        double SensitivityAtActualDepthOnSpecimenIndB { get; }
        double SensitivityIndB { get; }
        double SpecimenEffectiveAttenuationIndBPerMeter { get; }
        double SpecimenNearFieldInMeter { get; }
        double SpecimenWedgeEquivalentHalfPathInMeter { get; }
        /// <summary>
        /// Exposed as a raw float array whose length this contract does not fix, so check Length
        /// before indexing.
        /// </summary>
        float[] AmplificationFactors { get; }
    }
}
