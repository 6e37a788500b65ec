/*
 * Type of ContextSetup.SumGainMode; Auto makes ContextSetup.Equals ignore SumGain.
 */
#nullable disable

namespace BusinessSetupHistory.V1_0R0.Setup.Enums
{
    public enum SumGainMode
    {
        Custom,
        Auto
    }
}
