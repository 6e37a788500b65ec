/*
 * Lists position roles with fixed values; here Measure, not Reference, is zero.
 */
namespace Minoza.Model.Setup.Enums
{
    public enum PositionType
    {
        Measure = 0,

        Reference = 1,

        Data = 2,
    }
}
