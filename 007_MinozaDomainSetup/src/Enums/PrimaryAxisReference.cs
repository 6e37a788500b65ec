/*
 * Used as nullable by Dimension.name; Normal is the zero value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum PrimaryAxisReference
    {
        Normal,
        Tangential
    }
}
