/*
 * Time selection choices; Front is the zero default value.
 */
namespace Minoza.Domain.Setup.Enums
{
    public enum TimeDetection
    {
        Front,
        Alternative
    }
}
