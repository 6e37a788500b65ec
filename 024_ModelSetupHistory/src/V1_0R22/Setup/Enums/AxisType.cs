/*
 * Nine axis kinds numbered 0 to 8 without gaps, and Amplitude at zero is the value of an unset
 * AxisType.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum AxisType

    {

        Amplitude = 0,

        Ultrasound = 1,

        Scan = 2,

        Index = 3,

        ContextRefractedAnglesAngle = 4,

        VirtualProbeApperture = 5,

        VolumetricDepth = 6,

        VolumetricScan = 7,

        VolumetricIndex = 8,
    }
}
