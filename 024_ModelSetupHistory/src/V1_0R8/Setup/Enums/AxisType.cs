/*
 * Axis kinds numbered 0 to 8; explicit values keep each integer stable if members are reordered.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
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
