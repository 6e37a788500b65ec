/*
 * Choices for Focusing.mode, which Focusing holds as nullable, so an unset mode stays null.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum FocusingMode
    {
        OnArc,
        ProjectedDepth,
        TrueDepth,
        Infinite
    }
}
