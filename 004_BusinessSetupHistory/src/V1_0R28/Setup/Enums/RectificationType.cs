/*
 * Rectification choices: none, positive half wave, negative half wave, absolute.
 */
namespace BusinessSetupHistory.V1_0R28.Setup.Enums
{
    public enum RectificationType { NoRectification, PositiveHalfWave, NegativeHalfWave, Absolute }
}
