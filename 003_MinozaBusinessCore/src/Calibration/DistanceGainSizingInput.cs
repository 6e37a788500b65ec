/*
 * Holds the settable inputs for one distance gain sizing calculation: the echo's full-path time
 * and amplitude, gain deltas, specimen and calibration block attenuation, reflector diameter and
 * type, registration level and target group. No value is checked on set, and each unit follows its
 * property name's suffix.
 */
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.PhasedArray.ReflectorEcho;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;

namespace Minoza.BusinessCore.Calibration
{
    public class DistanceGainSizingInput
    {
        public double EchoFullPathPositionInSecond { get; set; }

        public double EchoAmplitudeInPercent { get; set; }

        public double DeltaVkIndB { get; set; }

        public double DeltaVIndB
        {
            get;
            set;
        }

        public double SpecimenAttenuationIndBPerMeter { get; set; }

        public double ReflectorDiameterInMeter { get; set; }

        public DistanceGainSizingReflectorType ReflectorType { get; set; }

        public double CalibrationBlockAttenuationIndBPerMeter { get; set; }

        public double RegistrationLevelInMeter { get; set; }

        public IPhasedArrayConventionalContextGroup TargetGroup { get; set; }
    }
}
