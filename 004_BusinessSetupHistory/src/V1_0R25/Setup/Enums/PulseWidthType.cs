/*
 * Pulse width modes: Custom is 0 and the default, Auto is 1.
 */
namespace BusinessSetupHistory.V1_0R25.Setup.Enums
{
    public enum PulseWidthType { Custom, Auto }
}
