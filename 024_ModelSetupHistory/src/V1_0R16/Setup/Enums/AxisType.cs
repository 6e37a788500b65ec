/*
 * Axis kinds numbered implicitly from 0 to 8 in declared order. Inserting a member shifts the
 * numbers of those after it.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Enums
{
    public enum AxisType
    {
        Amplitude,
        Ultrasound,
        Scan,
        Index,
        ContextRefractedAnglesAngle,
        VirtualProbeApperture,
        VolumetricDepth,
        VolumetricScan,
        VolumetricIndex
    }
}
