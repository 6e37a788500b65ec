/*
 * Units for DataValue.unit; an unset field reads as Percentage.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum DataValueUnit
    {
        Percentage,
        Ordinal,
        DbRelative,
        Unitless
    }
}
