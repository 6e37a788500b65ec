/*
 * Two orientations: Normal has value 0 and is the default.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum ProbeOrientation
    {
        Normal,
        Reverse
    }
}
