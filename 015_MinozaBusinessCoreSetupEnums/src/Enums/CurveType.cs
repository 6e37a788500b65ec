/*
 * Chooses between a polynomial curve and a straight one.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum CurveType
    {
        Polynomial,
        Straight
    }
}
