/*
 * Rectification kinds numbered 0 to 3; NoRectification is the default.
 */
namespace BusinessSetupHistory.V1_0R25.Setup.Enums
{
    public enum RectificationType { NoRectification, PositiveHalfWave, NegativeHalfWave, Absolute }
}
