/*
 * Three pulser polarity choices: unipolar negative, unipolar positive, or bipolar.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum PulserPolarity
    {
        UnipolarNegative,
        UnipolarPositive,
        Bipolar
    }
}
