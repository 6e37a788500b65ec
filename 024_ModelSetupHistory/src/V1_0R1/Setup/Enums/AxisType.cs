/*
 * Lists the kinds of axis a scan axis configuration can have.
 */
namespace ModelSetupHistory.V1_0R1.Setup.Enums
{
    public enum AxisType
    {
        Scan,
        Index,
        Depth,
        Probe,
        Ultrasound,
        Amplitude,
        VirtualProbeApperture,
        ContextRefractedAnglesAngle,
        Thickness,
    }
}
