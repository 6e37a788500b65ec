/*
 * Chooses whether a gate takes its highest peak or its first.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum GatePeakType
    {
        Highest,
        First
    }
}
