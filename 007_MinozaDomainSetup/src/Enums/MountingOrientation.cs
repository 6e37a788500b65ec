/*
 * Single-member enum; Normal is also its zero default.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum MountingOrientation
    {
        Normal
    }
}
