/*
 * Wedge contact surface: flat, or shaped axially or circumferentially for outside or inside
 * diameters.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum WedgePartType
    {
        Flat,
        AxialOutsideDiameter,
        CircumferentialOutsideDiameter,
        AxialInsideDiameter,
        CircumferentialInsideDiameter
    }
}
