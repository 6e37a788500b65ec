/*
 * Four rectification choices: none, either half-wave, or absolute.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum RectificationType
    {
        NoRectification,
        PositiveHalfWave,
        NegativeHalfWave,
        Absolute
    }
}
