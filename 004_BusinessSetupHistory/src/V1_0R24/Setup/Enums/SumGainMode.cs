/*
 * How the sum gain is set: Custom is 0, Auto is 1.
 */
namespace BusinessSetupHistory.V1_0R24.Setup.Enums
{
    public enum SumGainMode { Custom, Auto }
}
