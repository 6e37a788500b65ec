/*
 * Names the curve families: two standards, a custom one, or none.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum CurveFamilyType
    {
        ASME,
        JIS,
        Custom,
        None
    }
}
