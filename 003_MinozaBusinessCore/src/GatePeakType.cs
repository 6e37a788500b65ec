/*
 * Which peak a gate reports: the highest one or the first one.
 */
namespace Minoza.BusinessCore
{
    public enum GatePeakType
    {
        Highest,
        First
    }
}
