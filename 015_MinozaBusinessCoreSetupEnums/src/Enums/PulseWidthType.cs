/*
 * Chooses whether pulse width is set by hand or automatically.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum PulseWidthType
    {
        Custom,
        Auto
    }
}
