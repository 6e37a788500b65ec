/*
 * Carries the inputs for a distance-gain sizing calculation: an echo's full-path time and
 * amplitude, two gain deltas, the specimen and calibration-block attenuations, reflector diameter
 * and type, a registration level and the target group. Every member is a plain settable property
 * with no checks, so callers must fill each one before use.
 */
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;

namespace Minoza.BusinessCore.Calibration.Dgs;

public class DistanceGainSizingInput
{
    /// <summary>
    /// Given in seconds, while the other quantities use metres or dB.
    /// </summary>
    public double EchoFullPathPositionInSecond { get; set; }
    public double EchoAmplitudeInPercent { get; set; }

    public double DeltaVkIndB { get; set; }
    public double DeltaVIndB { get; set; }

    public double SpecimenAttenuationIndBPerMeter { get; set; }

    public double ReflectorDiameterInMeter { get; set; }
    public Minoza.Model.UltrasoundTechnology.Sizing.Dgs.DistanceGainSizingReflectorType ReflectorType { get; set; }

    public double CalibrationBlockAttenuationIndBPerMeter { get; set; }

    public double RegistrationLevelInMeter { get; set; }

    public IPhasedArrayConventionalContextGroup TargetGroup { get; set; }
}
