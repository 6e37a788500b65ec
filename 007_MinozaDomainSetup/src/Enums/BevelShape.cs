/*
 * Two bevel shape choices, with BackToBack as the zero default value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum BevelShape
    {
        BackToBack,
        CrossPenetration
    }
}
