/*
 * Rectification choices for PaUt; an unset field reads as Unrectified.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum RectificationType
    {
        Unrectified,
        Full,
        Half,
        Radiofrequency
    }
}
