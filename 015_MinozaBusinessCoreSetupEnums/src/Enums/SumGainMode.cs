/*
 * Chooses whether summed gain is set by hand or automatically.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum SumGainMode
    {
        Custom,
        Auto
    }
}
