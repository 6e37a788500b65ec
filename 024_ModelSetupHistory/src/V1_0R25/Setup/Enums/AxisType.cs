/*
 * Twelve axis kinds with explicit values 0 to 11, running from amplitude, ultrasound, scan and
 * index to volumetric and scan-plan volumetric axes.
 */
namespace ModelSetupHistory.V1_0R25.Setup.Enums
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
