/*
 * Gate geometry choice; an unset field reads as Absolute.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum GatePlacement
    {
        Absolute,
        Relative
    }
}
