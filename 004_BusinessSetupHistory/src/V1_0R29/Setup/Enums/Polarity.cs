/*
 * Polarity setting with two values: Normal at zero, Inverse at one.
 */
namespace BusinessSetupHistory.V1_0R29.Setup.Enums
{
    public enum Polarity { Normal, Inverse }
}
