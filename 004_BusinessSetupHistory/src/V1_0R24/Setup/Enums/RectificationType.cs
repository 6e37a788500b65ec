/*
 * Rectification modes, numbered 0 to 3 from NoRectification to Absolute.
 */
namespace BusinessSetupHistory.V1_0R24.Setup.Enums
{
    public enum RectificationType { NoRectification, PositiveHalfWave, NegativeHalfWave, Absolute }
}
