/*
 * Two values for how the probe is oriented: normal or reversed.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum ProbeOrientation
    {
        Normal,
        Reverse
    }
}
