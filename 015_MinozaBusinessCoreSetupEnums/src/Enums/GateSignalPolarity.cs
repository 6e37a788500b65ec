/*
 * Chooses the signal polarity a gate considers: absolute, positive or negative.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum GateSignalPolarity
    {
        Absolute,
        Positive,
        Negative
    }
}
