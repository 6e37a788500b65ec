/*
 * Twelve axis kinds numbered 0 to 11 without gaps, and Amplitude at zero is the default. Values 9
 * to 11 put ScanPlan in front of the three Volumetric names, in the reverse order.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Enums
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

        ScanPlanVolumetricIndex = 9,

        ScanPlanVolumetricScan = 10,

        ScanPlanVolumetricDepth = 11,
    }
}
