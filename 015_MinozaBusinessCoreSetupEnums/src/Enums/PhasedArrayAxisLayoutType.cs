/*
 * Names the phased-array axis layouts: primary or secondary.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum PhasedArrayAxisLayoutType
    {
        Primary,
        Secondary
    }
}
