/*
 * Three polarities; Absolute is zero, so an unset field is Absolute.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum GateSignalPolarity
    {
        Absolute,
        Positive,
        Negative
    }
}
