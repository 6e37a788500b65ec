/*
 * Two-valued setting for whether a probe is mounted normally or reversed.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    public enum ProbeOrientation
    {
        Normal,
        Reverse,
    }
}
