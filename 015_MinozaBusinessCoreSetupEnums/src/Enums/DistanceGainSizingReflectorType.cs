/*
 * Names the reflector kinds used in distance-gain sizing.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum DistanceGainSizingReflectorType
    {
        Backwall,
        SDH,
        FBH,
        K1,
        K2
    }
}
