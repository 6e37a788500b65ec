/*
 * Has no named members, so any value of it is an unnamed number, defaulting to zero.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum TimeReference
    {
    }
}
